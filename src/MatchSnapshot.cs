using UnityEngine;

/// <summary>
/// What a match is played with, as it stood when it started: the mode, both players with copies
/// of their fighters, and the event the match belongs to.
/// </summary>
public class MatchSnapshot
{
    public MatchMode matchMode;
    public MatchPlayerInfo playerInfo;
    public MatchPlayerInfo enemyInfo;
    /// <summary>
    /// The event as JSON, and the name of its type; empty for a plain match.
    /// </summary>
    public string baseMatch = string.Empty;
    public string baseMatchType = string.Empty;

    public T LoadBaseMatch<T>()
    {
        return JsonUtility.FromJson<T>(baseMatch);
    }
}
