using System;
using UnityEngine;

/// <summary>
/// The game's clock. The game server that gives the time is not rebuilt: server time is the UTC
/// clock at the start of the game plus the time the game has run since.
/// </summary>
public class TimeManager : MonoBehaviour
{
    public static TimeManager Instance;

    private DateTime startTime;

    void Awake()
    {
        Instance = this;
        startTime = DateTime.UtcNow.AddSeconds(-Time.realtimeSinceStartup);
    }

    /// <summary>
    /// The server's time, in UTC.
    /// </summary>
    public DateTime GetServerTime()
    {
        return startTime.AddSeconds(Time.realtimeSinceStartup);
    }
}
