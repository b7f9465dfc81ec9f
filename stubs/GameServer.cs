// Stand-in for the game's server: its matchmaking, rankings, clan wars and multiplayer events.
// No network. Each request is answered with the JSON that ships in Resources/Server/<name>.json,
// as the server would send it ("{}" when there is none). Events run in weekly cycles: "{WEEK_END}"
// in an answer becomes the coming Monday, 00:00 UTC. The one thing it keeps is the signed-in
// player's event scores, for the run only: a won match on an event's leaderboard adds WIN_POINTS.

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's server.
/// </summary>
public static class GameServer
{
    public const int WIN_POINTS = 25;

    private static readonly Dictionary<string, int> scores = new Dictionary<string, int>();

    static GameServer()
    {
        Engine.Resetting += scores.Clear;
    }

    /// <summary>
    /// The answer to a request, as JSON.
    /// </summary>
    public static string Request(string _name)
    {
        TextAsset answer = Resources.Load<TextAsset>("Server/" + _name);
        if (answer == null)
        {
            return "{}";
        }
        DateTime today = DateTime.UtcNow.Date;
        DateTime weekEnd = today.AddDays(7 - ((int)today.DayOfWeek + 6) % 7);
        return answer.text.Replace("{WEEK_END}", weekEnd.ToString("yyyy-MM-ddTHH:mm:ssZ"));
    }

    /// <summary>
    /// The player's score on a leaderboard (0 before any match).
    /// </summary>
    public static int GetScore(string _leaderboard)
    {
        int score;
        scores.TryGetValue(_leaderboard, out score);
        return score;
    }

    /// <summary>
    /// Records the player's event match: a win adds WIN_POINTS to its score.
    /// </summary>
    public static void PostMatch(string _leaderboard, bool _won)
    {
        if (_won)
        {
            scores[_leaderboard] = GetScore(_leaderboard) + WIN_POINTS;
        }
    }
}
