using System;

/// <summary>
/// The clan war as an event: a won match captures points for the clan and brings it fame and XP.
/// </summary>
[Serializable]
public class ClanWarMultiplayerEvent : MultiplayerEvent
{
    public int capturePointsPerRound;
    public int clanFameReward;
    public int clanXpReward;

    /// <summary>
    /// The capture points of a match: so many for each round the player won.
    /// </summary>
    public int CalculateMatchScore(MatchResult _result)
    {
        int score = 0;
        foreach (MatchResult.RoundResult round in _result.roundResults)
        {
            if (round.IAmTheWinner(_result.matchSnapshot.playerInfo.id))
            {
                score += capturePointsPerRound;
            }
        }
        return score;
    }

    public int GetClanFameReward()
    {
        return clanFameReward;
    }

    public int GetClanXpReward()
    {
        return clanXpReward;
    }
}
