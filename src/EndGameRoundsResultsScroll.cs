/*
 * Builds one DOTween sequence that reveals a result row for each fighter of a multi-round match.
 * Rows are cloned from a template under the same parent. Fighters from the local user's side of
 * the last round come first, and any remaining merged fighters follow. The template is enabled
 * only while cloning, so the copies start active.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class EndGameRoundsResultsScroll : MonoBehaviour
{
    public EndGameFighterInfoForRounds fighterInfoTemplate;

    public Sequence GetRoundFightersSequence(MatchResult _result)
    {
        Sequence sequence = DOTween.Sequence();
        // The scroll itself becomes visible only when the sequence starts playing.
        sequence.OnStart(() => { gameObject.SetActive(true); });
        fighterInfoTemplate.gameObject.SetActive(true);

        Dictionary<string, MatchResult.FighterResult> combinedFighters = _result.GetMergeRoundsFighterResults(_result.matchSnapshot.playerInfo.id);
        Dictionary<string, Texture> fightersThumbnails = GetGeneratedFighterThumbnails();

        MatchResult.RoundResult lastRoundResult = _result.GetRoundResult(_result.roundResults.Count - 1);
        // Uses the winner or loser results of the last round, depending on whether the local user
        // won it.
        Dictionary<string, MatchResult.FighterResult> sortedFightersInfo = lastRoundResult.IAmTheWinner(GameFSM.userSaveGame.GetUserInfo().GetUserId()) ? lastRoundResult.winnerFightersResults : lastRoundResult.loserFighterResults;
        foreach (var fighterResult in sortedFightersInfo)
        {
            string key = fighterResult.Key;
            // The indexer throws if a last-round fighter has no merged result. Removing the key
            // keeps the second loop from adding a duplicate row.
            MatchResult.FighterResult mergedResult = combinedFighters[key];
            combinedFighters.Remove(key);
            GenerateFighterInfoForRound(sequence, _result, mergedResult, fightersThumbnails);
        }

        foreach (var fighterResult in combinedFighters)
        {
            GenerateFighterInfoForRound(sequence, _result, fighterResult.Value, fightersThumbnails);
        }

        fighterInfoTemplate.gameObject.SetActive(false);
        return sequence;
    }

    private void GenerateFighterInfoForRound(Sequence _sequence, MatchResult _matchResult, MatchResult.FighterResult _fighterResult, Dictionary<string, Texture> _thumbnails)
    {
        EndGameFighterInfoForRounds fighterForRound = Instantiate(fighterInfoTemplate, fighterInfoTemplate.transform.parent);

        FighterData fighterData = _matchResult.matchSnapshot.playerInfo.GetFighter(_fighterResult.fighterId);
        // Throws if no combat fighter info exists for this fighter id.
        Texture texture = _thumbnails[_fighterResult.fighterId];

        Sequence fighterForRoundSequence = fighterForRound.Initialize(_fighterResult, fighterData, texture);
        _sequence.Append(fighterForRoundSequence);
    }

    /// <summary>
    /// Maps each combat fighter info key to the texture currently shown in its thumbnail.
    /// </summary>
    private Dictionary<string, Texture> GetGeneratedFighterThumbnails()
    {
        Dictionary<string, Texture> thumbnails = new Dictionary<string, Texture>();

        foreach (KeyValuePair<string, CombatFighterInfo> fighterInfo in CombatFighterInfo.CombatFighterInfos)
        {
            thumbnails.Add(fighterInfo.Key, fighterInfo.Value.fighterThumbnail.rawImg.texture);
        }

        return thumbnails;
    }
}
