using System;
using UnityEngine;

/// <summary>
/// A clan of players.
/// </summary>
[Serializable]
public class Clan
{
    public string id;
    public string name;

    /// <summary>
    /// The player's clan, or null when the player has none. The server tells it.
    /// </summary>
    public static Clan Current
    {
        get
        {
            Clan clan = JsonUtility.FromJson<Clan>(GameServer.Request("Clan"));
            return string.IsNullOrEmpty(clan.id) ? null : clan;
        }
    }
}
