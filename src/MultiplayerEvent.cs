using System;

/// <summary>
/// An event that the server runs for all players, with its own matches.
/// </summary>
[Serializable]
public class MultiplayerEvent
{
    public string id;
    public string titleKey;
    /// <summary>
    /// When the event ends, as the server sends it (ISO 8601, UTC).
    /// </summary>
    public string endDate;

    /// <summary>
    /// One of the event's matches has ended.
    /// </summary>
    public virtual void MatchEnded(MatchResult _result)
    {
    }
}
