using System;
using System.Collections.Generic;

/// <summary>
/// What an equipable item is: its kind and slot, who can use it, its rarity, level and stats.
/// </summary>
[Serializable]
public class EquipableItemDefinition
{
    /// <summary>
    /// The name for tracking; itemKey is the localized one.
    /// </summary>
    public string itemName;
    public string itemKey;
    public string itemDescriptionKey;
    public EquipableType type;
    public SlotType slotType;
    public FighterTypes canBeUsedBy;
    public Rarity rarity;
    public int lootMetalevel;
    /// <summary>
    /// Zero-based rank a fighter needs to equip it.
    /// </summary>
    public int minimumRankForEquip;
    public int maxForgeLevel;
    public bool is2D;
    public ModelReference model;
    /// <summary>
    /// The first stat is the main one.
    /// </summary>
    public List<FighterStatModifierSO.SerializableFighterStatModifier> stats = new List<FighterStatModifierSO.SerializableFighterStatModifier>();

    public string GetLocalizedName()
    {
        return RebornLocalization.Get(itemKey);
    }

    /// <summary>
    /// The item's level inside its rank, from 1. Example: loot meta level 7 with 5 levels a rank
    /// gives "3".
    /// </summary>
    public string GetRelativeLevel()
    {
        return (lootMetalevel % FighterManager.LEVELS_PER_RANK + 1).ToString();
    }

    /// <summary>
    /// Sum of the stat values at a forge level, to rank items against each other.
    /// </summary>
    public float GetWeaponQuality(int _forgeLevel)
    {
        float quality = 0f;
        for (int i = 0; i < stats.Count; i++)
        {
            quality += stats[i].GetValue(_forgeLevel);
        }
        return quality;
    }

    /// <summary>
    /// The first stat, or null for an item without stats.
    /// </summary>
    public FighterStatModifierSO.SerializableFighterStatModifier GetMainStat()
    {
        return stats.Count > 0 ? stats[0] : null;
    }

    public bool HasMoreThanOneStat()
    {
        return stats.Count > 1;
    }
}
