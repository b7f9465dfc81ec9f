using System;
using System.Collections.Generic;

/// <summary>
/// One side of a match: the player and its fighters.
/// </summary>
[Serializable]
public class MatchPlayerInfo
{
    public string id;
    public string name;
    public List<FighterData> fighters = new List<FighterData>();
    /// <summary>
    /// The player's global stat bonuses, as fractions of each stat.
    /// </summary>
    public Dictionary<StatType, float> fighterStatBonus = new Dictionary<StatType, float>();

    public FighterData GetFighter(string _fighterId)
    {
        return fighters.Find(f => f.id == _fighterId);
    }
}
