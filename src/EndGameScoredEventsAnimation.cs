/*
 * Plays the scored-event reveal. It shows the event's score for its ranking leaderboard, fades in
 * the background, pops the cup with sound and particles, pops the score, then moves and shrinks
 * the background onto an anchor. Each From() tween animates from the given value to the current
 * one set on the object.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class EndGameScoredEventsAnimation : EndGameWindowAnimationForMatchType
{
    public Transform scoresParent;
    public Image scoresBackground;
    public Image cupImage;
    public Text scoresLabel;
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

    public override Sequence CustomAnimation(MatchResult _result)
    {
        gameObject.SetActive(true);
        ScoredEvent scoredEvent = _result.matchSnapshot.LoadBaseMatch<ScoredEvent>();
        // The score is read once, before any tween runs, so the label already holds its final
        // value while it fades in.
        int score = scoredEvent.GetScore1(scoredEvent.rankingLeaderboard.leaderboardName);
        scoresLabel.text = score.ToString();

        Sequence sequence = DOTween.Sequence();
        Tween scoresBackgroundFadeIn = scoresBackground.DOFade(0, fadeInTime).From();
        Tween cupImageFadeIn = cupImage.DOFade(0, cupFadeInTime).From();
        // The cup shrinks from 1.5x to its current scale with an out-quart ease. The sound and
        // particles play when it settles.
        Tween cupImageScale = cupImage.transform.DOScale(cupImage.transform.localScale * 1.5f, cupScaleTime).From().SetEase(Ease.OutQuart).SetDelay(delay).OnComplete(() =>
        {
            SoundManager.Instance.Play2DSound(appearSound, SoundManager.SoundMangerAudiomixers.SFX);
            ParticleSystemManager.Instance.Emit(appearParticles.gameObject, cupImage.transform.position);
        });
        Tween scoreLabelFadeIn = scoresLabel.DOFade(0, scoresFadeInTime).From();
        Tween scoreLabelScale = scoresLabel.transform.DOScale(scoresLabel.transform.localScale * 1.5f, scoresScaleTime).From().SetEase(Ease.OutBounce).SetDelay(delay);
        // Both run over finalTweenTime and are joined so they play together.
        Tween finalMoveTween = scoresBackground.transform.DOMove(destinationAnchor.position, finalTweenTime);
        Tween finalScaleTween = scoresBackground.transform.DOScale(Vector3.one * 0.7f, finalTweenTime);

        // A joined tween starts together with the tween appended just before it. With delay at 0
        // and default times, the steps take 0.3s, 0.2s, 0.2s and 0.25s: 0.95s in total.
        sequence.Append(scoresBackgroundFadeIn);
        sequence.Append(cupImageScale);
        sequence.Join(cupImageFadeIn);
        sequence.Append(scoreLabelScale);
        sequence.Join(scoreLabelFadeIn);
        sequence.Append(finalMoveTween);
        sequence.Join(finalScaleTween);
        return sequence;
    }
}
