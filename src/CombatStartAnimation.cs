/*
 * Plays a one-shot combat-start intro on a UI overlay: a shield pops in, two swords slide in and
 * cross, a glow flares, a ribbon and text appear, then the swords swing and fade as the whole
 * group fades out. DoAnimation builds all tweens up front and chains them into one DOTween
 * sequence. Awake hides the pieces so each stays invisible until its tween's start handler shows
 * it. On completion the object is deactivated and the stored callback runs.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class CombatStartAnimation : MonoBehaviour
{
	public Image shield;

	public Image leftSword;

	public Image rightSword;

	public Image ribbon;

	public Image swordGlow;

	public Text text;

	public AudioClip swordSound;

	public AudioClip battleStart;

	public AudioClip crowCombatStart;

	public Transform centerGroupTransform;

	private Action callback;

	private Sequence sequence;

	private void Awake()
	{
		shield.gameObject.SetActive(value: false);
		leftSword.gameObject.SetActive(value: false);
		rightSword.gameObject.SetActive(value: false);
		ribbon.gameObject.SetActive(value: false);
		swordGlow.gameObject.SetActive(value: false);
	}

	/// <summary>
	/// Returns at once while the sequence plays; completion is reported only through _callback.
	/// </summary>
	public void DoAnimation(Action _callback)
	{
		callback = _callback;
		base.gameObject.SetActive(value: true);
		SoundManager.Instance.Play2DSound(crowCombatStart, SoundManager.SoundMangerAudiomixers.Management);
		sequence = DOTween.Sequence();
		float shieldDuration = 0.3f;
		// From() runs from the given value to the current one, so the shield shrinks from twice
		// its set scale while the fade below raises alpha from 0.
		Tween shieldScaleTween = DOTween.To(() => shield.transform.localScale, delegate(Vector3 x)
		{
			shield.transform.localScale = x;
		}, Vector3.one * 2f, shieldDuration).From().SetEase(Ease.OutQuart)
			.OnStart(delegate
			{
				shield.gameObject.SetActive(value: true);
			});
		Tween shieldFadeTween = DOTween.ToAlpha(() => shield.color, delegate(Color x)
		{
			shield.color = x;
		}, 0f, shieldDuration).From().SetEase(Ease.OutQuart);
		float swordOffset = 2f;
		float swordDuration = 0.3f;
		Ease ease = Ease.OutCubic;
		// The start point is fixed now from the resting position: with swordOffset 2 the right
		// sword begins 2 units right and 2 down, then slides into place.
		Tween rightSwordMoveTween = DOTween.To(() => rightSword.transform.position, delegate(Vector3 x)
		{
			rightSword.transform.position = x;
		}, rightSword.transform.position + Vector3.right * swordOffset + Vector3.down * swordOffset, swordDuration).From().SetEase(ease)
			.OnStart(delegate
			{
				rightSword.gameObject.SetActive(value: true);
			});
		Tween rightSwordFadeTween = DOTween.ToAlpha(() => rightSword.color, delegate(Color x)
		{
			rightSword.color = x;
		}, 0f, swordDuration).From().SetEase(ease);
		float glowDuration = 0.45f;
		// Two Yoyo loops of 0.225 s raise alpha from 0 and drop it back again, 0.45 s in all.
		Tween glowFadeTween = DOTween.ToAlpha(() => swordGlow.color, delegate(Color x)
		{
			swordGlow.color = x;
		}, 0f, glowDuration / 2f).SetLoops(2, LoopType.Yoyo).From().OnStart(delegate
		{
			swordGlow.gameObject.SetActive(value: true);
		});
		Tween glowRotateTween = DOTween.To(() => swordGlow.transform.eulerAngles, delegate(Vector3 x)
		{
			swordGlow.transform.eulerAngles = x;
		}, new Vector3(0f, 0f, 35f), glowDuration);
		// The 0.075 s delay lets the left sword trail the right one; its completion plays the
		// clash sound.
		Tween leftSwordMoveTween = DOTween.To(() => leftSword.transform.position, delegate(Vector3 x)
		{
			leftSword.transform.position = x;
		}, leftSword.transform.position + Vector3.left * swordOffset + Vector3.down * swordOffset, swordDuration).From().SetDelay(swordDuration / 4f)
			.SetEase(ease)
			.OnStart(delegate
			{
				leftSword.gameObject.SetActive(value: true);
			})
			.OnComplete(delegate
			{
				SoundManager.Instance.Play2DSound(swordSound, SoundManager.SoundMangerAudiomixers.SFX);
			});
		Tween leftSwordFadeTween = DOTween.ToAlpha(() => leftSword.color, delegate(Color x)
		{
			leftSword.color = x;
		}, 0f, swordDuration).From().SetDelay(swordDuration / 4f)
			.SetEase(ease);
		float ribbonDuration = 0.3f;
		Tween ribbonScaleTween = DOTween.To(() => ribbon.transform.localScale, delegate(Vector3 x)
		{
			ribbon.transform.localScale = x;
		}, Vector3.one * 2f, ribbonDuration).From()
			.OnStart(delegate
			{
				ribbon.gameObject.SetActive(value: true);
			})
			.OnComplete(delegate
			{
				SoundManager.Instance.Play2DSound(battleStart, SoundManager.SoundMangerAudiomixers.SFX);
			});
		Tween ribbonFadeTween = DOTween.ToAlpha(() => ribbon.color, delegate(Color x)
		{
			ribbon.color = x;
		}, 0f, ribbonDuration).From();
		Tween textFadeTween = DOTween.ToAlpha(() => text.color, delegate(Color x)
		{
			text.color = x;
		}, 0f, ribbonDuration).From();
		CanvasGroup group = GetComponent<CanvasGroup>();
		float fadeDuration = 0.3f;
		Tween groupFadeTween = DOTween.To(() => group.alpha, delegate(float x)
		{
			group.alpha = x;
		}, 0f, fadeDuration).SetDelay(0.6f);
		// Swing targets come from the angles at call time: the right sword turns minus 75 degrees
		// on z, the left plus 75.
		Tween rightSwordSwingTween = DOTween.To(() => rightSword.transform.eulerAngles, delegate(Vector3 x)
		{
			rightSword.transform.eulerAngles = x;
		}, rightSword.transform.eulerAngles - new Vector3(0f, 0f, 75f), 0.3f).SetEase(Ease.InBack);
		Tween leftSwordSwingTween = DOTween.To(() => leftSword.transform.eulerAngles, delegate(Vector3 x)
		{
			leftSword.transform.eulerAngles = x;
		}, leftSword.transform.eulerAngles + new Vector3(0f, 0f, 75f), 0.3f).SetEase(Ease.InBack);
		Tween rightSwordFadeOutTween = DOTween.ToAlpha(() => rightSword.color, delegate(Color x)
		{
			rightSword.color = x;
		}, 0f, 0.3f).SetEase(Ease.Linear);
		Tween leftSwordFadeOutTween = DOTween.ToAlpha(() => leftSword.color, delegate(Color x)
		{
			leftSword.color = x;
		}, 0f, 0.3f).SetEase(Ease.Linear);
		sequence.Append(shieldScaleTween).Join(shieldFadeTween);
		sequence.Append(rightSwordMoveTween).Join(rightSwordFadeTween);
		sequence.Join(leftSwordMoveTween);
		sequence.Join(leftSwordFadeTween);
		// Inserting the glow at the current end lengthens the sequence by 0.45 s, so subtracting
		// glowDuration on the next line puts the rotation at the same start.
		sequence.Insert(sequence.Duration(includeLoops: true), glowFadeTween);
		sequence.Insert(sequence.Duration(includeLoops: true) - glowDuration, glowRotateTween);
		sequence.Append(ribbonScaleTween);
		sequence.Join(ribbonFadeTween);
		sequence.Join(textFadeTween);
		sequence.Append(rightSwordSwingTween);
		sequence.Join(leftSwordSwingTween);
		sequence.Join(rightSwordFadeOutTween);
		sequence.Join(leftSwordFadeOutTween);
		// Inserted 0.5 s before the swings end; DOTween adds the 0.6 s delay to that point, so the
		// fade starts 0.1 s after the swings.
		sequence.Insert(sequence.Duration(includeLoops: true) - 0.5f, groupFadeTween);
		sequence.Play();
		// Registered before any frame advances the sequence; the object is hidden before control
		// passes to the callback.
		sequence.OnComplete(delegate
		{
			base.gameObject.SetActive(value: false);
			callback();
		});
	}
}
