using System;

/// <summary>
/// One player's place on a leaderboard.
/// </summary>
[Serializable]
public class LeaderboardEntry
{
    public string userId;
    public string userName;
    public int score;
}
