using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The end of a match: victory or defeat, then each of the player's fighters' results side by
/// side, then the rounds list when there were several rounds, then the reveal of the match's event
/// type. Skip shows the end of it all at once; continue leaves the match.
/// </summary>
public class EndGameWindow : FENLAREXWindow
{
    /// <summary>
    /// The player skipped the animations: their sounds stay silent.
    /// </summary>
    public static bool Skipped;

    public Text titleLabel;
    public EndGameFighterInfo fighterInfoTemplate;
    public EndGameRoundsResultsScroll roundsScroll;
    public EndGameWindowAnimationForMatchType[] matchTypeAnimations;
    public RebornButton skipButton;
    public RebornButton continueButton;

    private readonly List<EndGameFighterInfo> fighterInfos = new List<EndGameFighterInfo>();
    private Sequence sequence;

    protected override void Awake()
    {
        base.Awake();
        skipButton.OnClickEvent += SkipButton_OnClickEvent;
        continueButton.OnClickEvent += ContinueButton_OnClickEvent;
    }

    public void Open(MatchResult _result)
    {
        Open();
        Skipped = false;
        titleLabel.text = RebornLocalization.Get(_result.IAmTheWinner() ? "_VICTORY" : "_DEFEAT");
        foreach (EndGameFighterInfo info in fighterInfos)
        {
            Destroy(info.gameObject);
        }
        fighterInfos.Clear();
        roundsScroll.gameObject.SetActive(false);

        Sequence fighters = DOTween.Sequence();
        fighterInfoTemplate.gameObject.SetActive(true);
        foreach (KeyValuePair<string, MatchResult.FighterResult> pair in _result.GetMergeRoundsFighterResults(_result.matchSnapshot.playerInfo.id))
        {
            EndGameFighterInfo info = Instantiate(fighterInfoTemplate, fighterInfoTemplate.transform.parent);
            FighterData fighter = _result.matchSnapshot.playerInfo.GetFighter(pair.Key);
            fighters.Insert(0f, info.Initialize(fighter, pair.Value, CombatManager.Instance.GetFighter(pair.Key).transform.position, fighterInfos.Count));
            fighterInfos.Add(info);
        }
        fighterInfoTemplate.gameObject.SetActive(false);

        sequence = DOTween.Sequence();
        sequence.Append(fighters);
        if (_result.roundResults.Count > 1)
        {
            sequence.Append(roundsScroll.GetRoundFightersSequence(_result));
        }
        foreach (EndGameWindowAnimationForMatchType animation in matchTypeAnimations)
        {
            animation.gameObject.SetActive(false);
            if (animation.matchType == _result.matchSnapshot.baseMatchType)
            {
                Sequence reveal = animation.CustomAnimation(_result);
                if (reveal != null)
                {
                    sequence.Append(reveal);
                }
            }
        }
        skipButton.gameObject.SetActive(true);
        sequence.OnComplete(() => skipButton.gameObject.SetActive(false));
    }

    /// <summary>
    /// What is still animating stops with the window.
    /// </summary>
    public override void Close(bool _withAnimation = true)
    {
        sequence.Kill();
        base.Close(_withAnimation);
    }

    private void SkipButton_OnClickEvent(GameObject _source)
    {
        Skipped = true;
        sequence.Complete();
    }

    private void ContinueButton_OnClickEvent(GameObject _source)
    {
        CombatManager.Instance.ExitMatch();
    }
}
