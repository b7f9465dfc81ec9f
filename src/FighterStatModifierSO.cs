using System;
using UnityEngine;

/// <summary>
/// Stat modifiers, as items and enemies carry them.
/// </summary>
public class FighterStatModifierSO : ScriptableObject
{
    /// <summary>
    /// The stat a modifier changes.
    /// </summary>
    [Serializable]
    public class StatModifier
    {
        public StatType statType;

        /// <summary>
        /// The stat's asset, under Resources "Fighter Stats/" by its type.
        /// </summary>
        public FighterStatSO fighterStat
        {
            get { return Resources.Load<FighterStatSO>(FighterStatSO.RESOURCES_PATH + statType); }
        }
    }

    /// <summary>
    /// One modifier: an amount added to the stat, or (not additive) a fraction of the stat added
    /// to it. The amount grows with the item's forge level.
    /// </summary>
    [Serializable]
    public class SerializableFighterStatModifier
    {
        public StatModifier statModifier;
        public bool isAdditive;
        public float value;
        public float valuePerForgeLevel;

        public StatType GetStatType()
        {
            return statModifier.statType;
        }

        /// <summary>
        /// Example: value 10 and 2 per forge level give 16 at forge level 3.
        /// </summary>
        public float GetValue(int _forgeLevel)
        {
            return value + valuePerForgeLevel * _forgeLevel;
        }

        /// <summary>
        /// False for a modifier that changes nothing at any forge level.
        /// </summary>
        public bool IsDifferentFromDefault()
        {
            return value != 0f || valuePerForgeLevel != 0f;
        }
    }
}
