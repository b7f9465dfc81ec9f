using System;

/// <summary>
/// A season event as the server sends it.
/// </summary>
[Serializable]
public class SeasonEvent
{
    /// <summary>
    /// Resources path of the event's shield icon for windows.
    /// </summary>
    public string shielIconWindowPath;
}
