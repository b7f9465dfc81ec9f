using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A loot table: its loot listed by path, each with a weight. An item that carries its own
/// rarity and level (an AutoDynamicLootItem) comes only up to the roll's loot meta level, and only
/// at the asked rarity, or, when the roll asks for none, weighted by rarityWeights too. Being a
/// loot itself, a table can sit in another table.
/// </summary>
public class StaticLootTable : GenericLootInfo
{
    [Serializable]
    public class LootEntry
    {
        public string lootInfoPath;
        public float weight = 1f;
    }

    public List<LootEntry> loot = new List<LootEntry>();
    /// <summary>
    /// Weight of each rarity, R1..R5, when the roll asks for none.
    /// </summary>
    public float[] rarityWeights = { 1f, 1f, 1f, 1f, 1f };

    /// <summary>
    /// Loot path: how many times _reduceChance rolls picked it here.
    /// </summary>
    private Dictionary<string, int> picks = new Dictionary<string, int>();

    /// <summary>
    /// A weighted pick among the loot that passes _filter, or null when none can come. With
    /// _reduceChance, a loot picked n times before weighs 1/(n+1) of its weight.
    /// </summary>
    public virtual GenericLootInfo RandomItem(RandomItemOptions _options, int _lootMetaLevel, Predicate<GenericLootInfo> _filter, bool _reduceChance)
    {
        List<GenericLootInfo> items = new List<GenericLootInfo>();
        List<float> weights = new List<float>();
        float total = 0f;
        foreach (LootEntry entry in loot)
        {
            GenericLootInfo item = Resources.Load<GenericLootInfo>(entry.lootInfoPath);
            if (item == null || (_filter != null && !_filter(item)))
            {
                continue;
            }
            float weight = entry.weight * GetWeight(item, _options, _lootMetaLevel);
            int picked;
            if (_reduceChance && picks.TryGetValue(item.lootInfoPath, out picked))
            {
                weight /= picked + 1;
            }
            if (weight > 0f)
            {
                items.Add(item);
                weights.Add(weight);
                total += weight;
            }
        }
        GenericLootInfo chosen = GenericLootInfo.PickByWeight(items, weights, total);
        if (chosen != null && _reduceChance)
        {
            int picked;
            picks.TryGetValue(chosen.lootInfoPath, out picked);
            picks[chosen.lootInfoPath] = picked + 1;
        }
        return chosen;
    }

    /// <summary>
    /// How likely a loot is for this roll; 0 when it can't come.
    /// </summary>
    protected virtual float GetWeight(GenericLootInfo _item, RandomItemOptions _options, int _lootMetaLevel)
    {
        AutoDynamicLootItem autoItem = _item as AutoDynamicLootItem;
        if (autoItem == null)
        {
            return 1f;
        }
        if (autoItem.GetLootMetalevel() > _lootMetaLevel)
        {
            return 0f;
        }
        if (_options.rarity != Rarity.NONE)
        {
            return autoItem.GetRarity() == _options.rarity ? 1f : 0f;
        }
        return rarityWeights[(int)autoItem.GetRarity()];
    }
}
