using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A fighter's stats. Each entry keeps how the stat grows (set in the stat tables) and the value
/// FighterManager.InitializeFighterStats worked out for the fighter, with the global bonus apart.
/// </summary>
[Serializable]
public class FighterStats
{
    [Serializable]
    public class StatEntry
    {
        public StatType statType;
        /// <summary>
        /// Value at meta level 0, untrained, before the rarity factor.
        /// </summary>
        public float baseValue;
        public float valuePerLevel;
        /// <summary>
        /// Added in full at training progress 1.
        /// </summary>
        public float valueAtFullTraining;
        /// <summary>
        /// How much one point of this stat adds to the power.
        /// </summary>
        public float powerWeight;

        [NonSerialized]
        public float value;
        [NonSerialized]
        public float bonus;

        /// <summary>
        /// The value with the global bonus.
        /// </summary>
        public float GetTotalValue()
        {
            return value + bonus;
        }

        public int GetTotalIntValue()
        {
            return Mathf.RoundToInt(GetTotalValue());
        }

        public StatEntry Clone()
        {
            return (StatEntry)MemberwiseClone();
        }
    }

    public List<StatEntry> stats = new List<StatEntry>();

    /// <summary>
    /// The training progress (0..1) the values were worked out at.
    /// </summary>
    [NonSerialized]
    public float progress;

    /// <summary>
    /// The entry of a stat, or null when the fighter has no such stat.
    /// </summary>
    public StatEntry GetStat(StatType _type)
    {
        for (int i = 0; i < stats.Count; i++)
        {
            if (stats[i].statType == _type)
            {
                return stats[i];
            }
        }
        return null;
    }

    public float GetProgress()
    {
        return progress;
    }

    /// <summary>
    /// The power with the global bonuses.
    /// </summary>
    public int GetPower()
    {
        return GetPower(true);
    }

    /// <summary>
    /// Sum of every stat weighted by its powerWeight, rounded. Example: health 200 at 0.1 and
    /// damage 30 at 1 give 50.
    /// </summary>
    public int GetPower(bool _withBonus)
    {
        float power = 0f;
        for (int i = 0; i < stats.Count; i++)
        {
            float value = _withBonus ? stats[i].GetTotalValue() : stats[i].value;
            power += value * stats[i].powerWeight;
        }
        return Mathf.RoundToInt(power);
    }

    /// <summary>
    /// A deep copy, values included.
    /// </summary>
    public FighterStats Clone()
    {
        FighterStats copy = new FighterStats();
        copy.progress = progress;
        for (int i = 0; i < stats.Count; i++)
        {
            copy.stats.Add(stats[i].Clone());
        }
        return copy;
    }
}
