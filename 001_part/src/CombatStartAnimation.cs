using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Battle intro: shield, then the swords sliding in and crossing, a glow, then the ribbon and text,
/// then the swords swing apart and the whole group fades out.
/// </summary>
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

	/// <summary>
	/// Every part starts hidden. Each tween's OnStart shows its part, so the parts appear one after
	/// another rather than all at once.
	/// </summary>
	private void Awake()
	{
		shield.gameObject.SetActive(value: false);
		leftSword.gameObject.SetActive(value: false);
		rightSword.gameObject.SetActive(value: false);
		ribbon.gameObject.SetActive(value: false);
		swordGlow.gameObject.SetActive(value: false);
	}

	public void DoAnimation(Action _callback)
	{
		callback = _callback;
		base.gameObject.SetActive(value: true);
		SoundManager.Instance.Play2DSound(crowCombatStart, SoundManager.SoundMangerAudiomixers.Management);
		sequence = DOTween.Sequence();
		// The From() tweens below run from the given value back to the value the part has when
		// this is called. The shield starts at 2x scale and fully transparent.
		float num = 0.3f;
		Tween t = DOTween.To(() => shield.transform.localScale, delegate(Vector3 x)
		{
			shield.transform.localScale = x;
		}, Vector3.one * 2f, num).From().SetEase(Ease.OutQuart)
			.OnStart(delegate
			{
				shield.gameObject.SetActive(value: true);
			});
		Tween t2 = DOTween.ToAlpha(() => shield.color, delegate(Color x)
		{
			shield.color = x;
		}, 0f, num).From().SetEase(Ease.OutQuart);
		float num2 = 2f;
		float num3 = 0.3f;
		Ease ease = Ease.OutCubic;
		// Start position is taken from the current position. The right sword comes in from 2 units
		// right and 2 units down; the left sword from 2 left and 2 down.
		Tween t3 = DOTween.To(() => rightSword.transform.position, delegate(Vector3 x)
		{
			rightSword.transform.position = x;
		}, rightSword.transform.position + Vector3.right * num2 + Vector3.down * num2, num3).From().SetEase(ease)
			.OnStart(delegate
			{
				rightSword.gameObject.SetActive(value: true);
			});
		Tween t4 = DOTween.ToAlpha(() => rightSword.color, delegate(Color x)
		{
			rightSword.color = x;
		}, 0f, num3).From().SetEase(ease);
		float num4 = 0.45f;
		Tween t5 = DOTween.ToAlpha(() => swordGlow.color, delegate(Color x)
		{
			swordGlow.color = x;
		}, 0f, num4 / 2f).SetLoops(2, LoopType.Yoyo).From().OnStart(delegate
		{
			swordGlow.gameObject.SetActive(value: true);
		});
		Tween t6 = DOTween.To(() => swordGlow.transform.eulerAngles, delegate(Vector3 x)
		{
			swordGlow.transform.eulerAngles = x;
		}, new Vector3(0f, 0f, 35f), num4);
		Tween t7 = DOTween.To(() => leftSword.transform.position, delegate(Vector3 x)
		{
			leftSword.transform.position = x;
		}, leftSword.transform.position + Vector3.left * num2 + Vector3.down * num2, num3).From().SetDelay(num3 / 4f)
			.SetEase(ease)
			.OnStart(delegate
			{
				leftSword.gameObject.SetActive(value: true);
			})
			.OnComplete(delegate
			{
				SoundManager.Instance.Play2DSound(swordSound, SoundManager.SoundMangerAudiomixers.SFX);
			});
		Tween t8 = DOTween.ToAlpha(() => leftSword.color, delegate(Color x)
		{
			leftSword.color = x;
		}, 0f, num3).From().SetDelay(num3 / 4f)
			.SetEase(ease);
		float num5 = 0.3f;
		Tween t9 = DOTween.To(() => ribbon.transform.localScale, delegate(Vector3 x)
		{
			ribbon.transform.localScale = x;
		}, Vector3.one * 2f, num5).From()
			.OnStart(delegate
			{
				ribbon.gameObject.SetActive(value: true);
			})
			.OnComplete(delegate
			{
				SoundManager.Instance.Play2DSound(battleStart, SoundManager.SoundMangerAudiomixers.SFX);
			});
		Tween t10 = DOTween.ToAlpha(() => ribbon.color, delegate(Color x)
		{
			ribbon.color = x;
		}, 0f, num5).From();
		Tween t11 = DOTween.ToAlpha(() => text.color, delegate(Color x)
		{
			text.color = x;
		}, 0f, num5).From();
		CanvasGroup group = GetComponent<CanvasGroup>();
		float num6 = 0.3f;
		Tween t12 = DOTween.To(() => group.alpha, delegate(float x)
		{
			group.alpha = x;
		}, 0f, num6).SetDelay(0.6f);
		Tween t13 = DOTween.To(() => rightSword.transform.eulerAngles, delegate(Vector3 x)
		{
			rightSword.transform.eulerAngles = x;
		}, rightSword.transform.eulerAngles - new Vector3(0f, 0f, 75f), 0.3f).SetEase(Ease.InBack);
		Tween t14 = DOTween.To(() => leftSword.transform.eulerAngles, delegate(Vector3 x)
		{
			leftSword.transform.eulerAngles = x;
		}, leftSword.transform.eulerAngles + new Vector3(0f, 0f, 75f), 0.3f).SetEase(Ease.InBack);
		Tween t15 = DOTween.ToAlpha(() => rightSword.color, delegate(Color x)
		{
			rightSword.color = x;
		}, 0f, 0.3f).SetEase(Ease.Linear);
		Tween t16 = DOTween.ToAlpha(() => leftSword.color, delegate(Color x)
		{
			leftSword.color = x;
		}, 0f, 0.3f).SetEase(Ease.Linear);
		sequence.Append(t).Join(t2);
		sequence.Append(t3).Join(t4);
		sequence.Join(t7);
		sequence.Join(t8);
		// Timeline: shield 0–0.3 s, swords 0.3–0.675 s (the left one starts 0.075 s later), glow
		// 0.675–1.125 s with its rotation over the same span, ribbon 1.125–1.425 s, swing apart
		// 1.425–1.725 s.
		sequence.Insert(sequence.Duration(includeLoops: true), t5);
		sequence.Insert(sequence.Duration(includeLoops: true) - num4, t6);
		sequence.Append(t9);
		sequence.Join(t10);
		sequence.Join(t11);
		sequence.Append(t13);
		sequence.Join(t14);
		sequence.Join(t15);
		sequence.Join(t16);
		// The fade is placed 0.5 s before the end (1.225 s), then waits its 0.6 s delay, so the
		// group fades from 1.825 s to 2.125 s.
		sequence.Insert(sequence.Duration(includeLoops: true) - 0.5f, t12);
		sequence.Play();
		sequence.OnComplete(delegate
		{
			// The callback runs after the object is deactivated.
			base.gameObject.SetActive(value: false);
			callback();
		});
	}
}
