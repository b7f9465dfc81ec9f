using System;
using UnityEngine;

/// <summary>
/// The game's clock. The game server that gives the time is not rebuilt: server time is the UTC
/// clock at the start of the game plus the time the game has run since. Like a server's clock it
/// never goes back: a start earlier than the last time given out continues from that time.
/// </summary>
public class TimeManager : MonoBehaviour
{
    public static TimeManager Instance;

    private const string LAST_TIME_KEY = "ServerTime";

    private DateTime startTime;

    void Awake()
    {
        Instance = this;
        DateTime now = DateTime.UtcNow;
        long lastTicks;
        if (long.TryParse(PlayerPrefs.GetString(LAST_TIME_KEY, "0"), out lastTicks) && lastTicks > now.Ticks)
        {
            now = new DateTime(lastTicks, DateTimeKind.Utc);
        }
        startTime = now.AddSeconds(-Time.realtimeSinceStartup);
    }

    void OnApplicationQuit()
    {
        PlayerPrefs.SetString(LAST_TIME_KEY, GetServerTime().Ticks.ToString());
    }

    /// <summary>
    /// The server's time, in UTC.
    /// </summary>
    public DateTime GetServerTime()
    {
        return startTime.AddSeconds(Time.realtimeSinceStartup);
    }
}
