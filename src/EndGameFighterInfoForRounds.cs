/*
 * Fills a compact result row for one fighter in a round-based match with name, thumbnail, XP gain
 * and health change. It then returns a short fade-in; the texts are set at once and only the alpha
 * animates.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class EndGameFighterInfoForRounds : MonoBehaviour
{
    public Text fighterName;
    public Text xpLabel;
    public Text healthLabel;
    public RawImage thumbnailRawImage;
    public Color negativeColor;

    public Sequence Initialize(MatchResult.FighterResult _result, FighterData _fighterData, Texture _texture)
    {
        fighterName.text = _fighterData.name;
        thumbnailRawImage.texture = _texture;
        SetXP(_result, _fighterData);
        SetHealth(_result);

        CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
        Sequence finalSequence = DOTween.Sequence();
        // From() starts the alpha at 0 and, after 0.1s, eases it to its current value over 0.25s.
        Tween fade = canvasGroup.DOFade(0, 0.25f).From().SetDelay(0.1f).SetEase(Ease.InCubic);
        finalSequence.Append(fade);

        return finalSequence;
    }

    private void SetXP(MatchResult.FighterResult _result, FighterData _fighterData)
    {
        float fighterXpNormalized = _fighterData.GetExpProgress();
        float resultNormalizedValue = _result.currentLevelProgress;

        // The comparisons are inclusive, so unchanged progress still shows "+xp". If neither
        // branch matches, the label keeps its prefab text.
        if (fighterXpNormalized <= 1f && resultNormalizedValue >= fighterXpNormalized)
        {
            xpLabel.text = "+" + _result.xp;
        }
        else if (_result.xpGainReason == MatchResult.FighterResult.XpGainReason.LevelClamped)
        {
            xpLabel.text = RebornLocalization.Get("_MAX");
        }
    }

    private void SetHealth(MatchResult.FighterResult _result)
    {
        // The diff is a fraction, so 0.15 shows "+15%". With no change, absolute health is shown
        // without a cap.
        if (_result.healthProgressDiff != 0)
        {
            string text = Mathf.Round(_result.healthProgressDiff * 100).ToString() + "%";
            healthLabel.text = _result.healthProgressDiff > 0 ? "+" + text : text;
            healthLabel.color = _result.healthProgressDiff < 0 ? negativeColor : healthLabel.color;
        }
        else
        {
            healthLabel.text = Mathf.Round(_result.normalizedHealth * 100).ToString() + "%";
        }
    }
}
