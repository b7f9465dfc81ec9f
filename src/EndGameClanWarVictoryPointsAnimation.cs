/*
 * Builds the victory-points reveal for a won clan war match. CustomAnimation fills the three
 * reward labels and builds one sequence: the background fades in, then AnimateScore appends each
 * reward's icon and label in turn. Finally the panel moves to destinationAnchor while shrinking to
 * 0.7 scale. Two cap checks decide whether fame and XP show an amount or the max text.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class EndGameClanWarVictoryPointsAnimation : EndGameWindowAnimationForMatchType
{
	/// <summary>
	/// Localization key whose text replaces an amount once a reward has hit its cap.
	/// </summary>
	private const string MAX_KEY = "_MAX";

	public Transform scoresParent;

	public Image scoresBackground;

	public GameObject capturePointParent;

	public Image capturePointIcon;

	public Text capturePointScoreLabel;

	public GameObject clanFameParent;

	public Image clanFameIcon;

	public Text clanFameValueLabel;

	public GameObject clanXpParent;

	public Image clanXpIcon;

	public Text clanXPValueLabel;

	public Transform destinationAnchor;

	public AudioClip appearSound;

	public ParticleSystem appearParticles;

	public float delay;

	public float fadeInTime = 0.3f;

	public float cupFadeInTime = 0.2f;

	public float cupScaleTime = 0.2f;

	public float scoresFadeInTime = 0.2f;

	public float scoresScaleTime = 0.2f;

	public float scaleTime = 0.25f;

	public float finalTweenTime = 0.25f;

	/// <summary>
	/// Returns null when the local player did not win, so callers must treat a null sequence as
	/// nothing to play; the object is only activated on a win.
	/// </summary>
	public override Sequence CustomAnimation(MatchResult _result)
	{
		Sequence result = null;
		if (_result.IAmTheWinner())
		{
			result = DOTween.Sequence();
			base.gameObject.SetActive(value: true);
			ClanWarMultiplayerEvent clanWarMultiplayerEvent = _result.matchSnapshot.LoadBaseMatch<ClanWarMultiplayerEvent>();
			capturePointScoreLabel.text = $"+{clanWarMultiplayerEvent.CalculateMatchScore(_result)}";
			Tween backgroundFadeTween = DOTween.ToAlpha(() => scoresBackground.color, delegate(Color x)
			{
				scoresBackground.color = x;
			}, 0f, fadeInTime).From();
			Tween moveTween = DOTween.To(() => scoresParent.transform.position, delegate(Vector3 x)
			{
				scoresParent.transform.position = x;
			}, destinationAnchor.position, finalTweenTime);
			Tween shrinkTween = DOTween.To(() => scoresParent.transform.localScale, delegate(Vector3 x)
			{
				scoresParent.transform.localScale = x;
			}, Vector3.one * 0.7f, finalTweenTime);
			result.Append(backgroundFadeTween);
			AnimateScore(capturePointParent, capturePointIcon, capturePointScoreLabel, ref result);
			if (IsClanFameAtMax())
			{
				clanFameValueLabel.text = RebornLocalization.Get(MAX_KEY);
			}
			else
			{
				clanFameValueLabel.text = $"+{clanWarMultiplayerEvent.GetClanFameReward()}";
			}
			AnimateScore(clanFameParent, clanFameIcon, clanFameValueLabel, ref result);
			if (IsClanXpAtMax())
			{
				clanXPValueLabel.text = RebornLocalization.Get(MAX_KEY);
			}
			else
			{
				clanXPValueLabel.text = $"+{clanWarMultiplayerEvent.GetClanXpReward()}";
			}
			AnimateScore(clanXpParent, clanXpIcon, clanXPValueLabel, ref result);
			result.Append(moveTween);
			result.Join(shrinkTween);
		}
		return result;
	}

	/// <summary>
	/// Hides the block, then appends two steps to the shared sequence: first the icon grows and
	/// fades in, then the label does the same. The block reappears when the icon fade starts.
	/// </summary>
	private void AnimateScore(GameObject _parent, Image _iconImage, Text _scoreLabel, ref Sequence _sequence)
	{
		_parent.SetActive(value: false);
		Tween iconFadeTween = DOTween.ToAlpha(() => _iconImage.color, delegate(Color x)
		{
			_iconImage.color = x;
		}, 0f, cupFadeInTime).From().OnStart(delegate
		{
			_parent.gameObject.SetActive(value: true);
		});
		// From() with 1.5 times the current scale means an icon at scale 1 starts at 1.5 and eases
		// down to 1; on completion it plays the appear sound and emits particles at the icon.
		Tween iconScaleTween = DOTween.To(() => _iconImage.transform.localScale, delegate(Vector3 x)
		{
			_iconImage.transform.localScale = x;
		}, _iconImage.transform.localScale * 1.5f, cupScaleTime).From().SetEase(Ease.OutQuart)
			.SetDelay(delay)
			.OnComplete(delegate
			{
				SoundManager.Instance.Play2DSound(appearSound, SoundManager.SoundMangerAudiomixers.SFX);
				ParticleSystemManager.Instance.Emit(appearParticles.gameObject, _iconImage.transform.position, true);
			});
		Tween labelFadeTween = DOTween.ToAlpha(() => _scoreLabel.color, delegate(Color x)
		{
			_scoreLabel.color = x;
		}, 0f, scoresFadeInTime).From();
		// The label shrinks from 1.5 times its scale with a bounce and, like the icon, waits delay
		// seconds first.
		Tween labelScaleTween = DOTween.To(() => _scoreLabel.transform.localScale, delegate(Vector3 x)
		{
			_scoreLabel.transform.localScale = x;
		}, _scoreLabel.transform.localScale * 1.5f, scoresScaleTime).From().SetEase(Ease.OutBounce)
			.SetDelay(delay);
		_sequence.Append(iconScaleTween);
		_sequence.Join(iconFadeTween);
		_sequence.Append(labelScaleTween);
		_sequence.Join(labelFadeTween);
	}

	/// <summary>
	/// True only during an active war with clan war data present and winning fame at or above 1300;
	/// in any other state the numeric reward is shown.
	/// </summary>
	private bool IsClanFameAtMax()
	{
		bool result = false;
		if (ClanWarsManager.Instance.ClanWarState == ClanWarState.InWar)
		{
			ClanWarsData clanWarData = ClanWarsManager.Instance.GetClanWarData();
			if (clanWarData != null && clanWarData.GetWinningFame() >= 1300)
			{
				result = true;
			}
		}
		return result;
	}

	/// <summary>
	/// Same rule as the fame check, with a winning XP threshold of 10.
	/// </summary>
	private bool IsClanXpAtMax()
	{
		bool result = false;
		if (ClanWarsManager.Instance.ClanWarState == ClanWarState.InWar)
		{
			ClanWarsData clanWarData = ClanWarsManager.Instance.GetClanWarData();
			if (clanWarData != null && clanWarData.GetWinningXP() >= 10)
			{
				result = true;
			}
		}
		return result;
	}
}
