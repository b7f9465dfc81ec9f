using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A fighter in a match. Its data is a copy that the rounds change, with the stats it fights with.
/// </summary>
public class CombatFighter : MonoBehaviour
{
    public FighterData Data { get; private set; }
    public FighterStats MyStats { get; private set; }

    /// <summary>
    /// _bonus holds its player's global stat bonuses, as fractions of each stat.
    /// </summary>
    public void Initialize(FighterData _data, Dictionary<StatType, float> _bonus)
    {
        Data = _data;
        name = _data.name;
        MyStats = new FighterStats();
        FighterManager.Instance.InitializeFighterStats(MyStats, _data, _data.GetMetaLevel(), _bonus);
    }

    /// <summary>
    /// The power it brings to the fight.
    /// </summary>
    public int GetEnemyMissionPower()
    {
        return MyStats.GetPower();
    }
}
