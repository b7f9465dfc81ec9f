using System;

/// <summary>
/// An event whose matches score points on its ranking leaderboard.
/// </summary>
[Serializable]
public class ScoredEvent : MultiplayerEvent
{
    public Leaderboard rankingLeaderboard;

    /// <summary>
    /// The player's score on that leaderboard.
    /// </summary>
    public int GetScore1(string _leaderboardName)
    {
        return GameServer.GetScore(_leaderboardName);
    }

    /// <summary>
    /// The server scores the match on the event's leaderboard.
    /// </summary>
    public override void MatchEnded(MatchResult _result)
    {
        GameServer.PostMatch(rankingLeaderboard.leaderboardName, _result.IAmTheWinner());
    }
}
