using System;
using System.Collections.Generic;

/// <summary>
/// A ranking on the server: its name and, when the server sends them, its players' entries.
/// </summary>
[Serializable]
public class Leaderboard
{
    public string leaderboardName;
    public List<LeaderboardEntry> entries = new List<LeaderboardEntry>();
}
