using System;

/// <summary>
/// The player's clan's standing in the current war, as the server sends it.
/// </summary>
[Serializable]
public class ClanWarsData
{
    public ClanWarState state;
    /// <summary>
    /// Fame and clan XP that the clan has won in this war so far.
    /// </summary>
    public int winningFame;
    public int winningXP;

    public int GetWinningFame()
    {
        return winningFame;
    }

    public int GetWinningXP()
    {
        return winningXP;
    }
}
