using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A loot table whose loot (DynamicCurveLootItems, listed by path) weighs what its curve gives at
/// the roll's loot meta level. The meta level limit is left to the caller, which rolls again.
/// </summary>
public class DynamicCurveLootTable : GenericLootInfo
{
    public List<string> loot = new List<string>();

    /// <summary>
    /// A weighted pick among the loot that passes _filter, or null when none weighs anything.
    /// </summary>
    public GenericLootInfo RandomItem(RandomItemOptions _options, int _lootMetaLevel, Predicate<GenericLootInfo> _filter, bool _reduceChance)
    {
        List<DynamicCurveLootItem> items = new List<DynamicCurveLootItem>();
        List<float> weights = new List<float>();
        float total = 0f;
        foreach (string path in loot)
        {
            DynamicCurveLootItem item = Resources.Load<DynamicCurveLootItem>(path);
            float weight = item != null ? item.chanceByMetaLevel.Evaluate(_lootMetaLevel) : 0f;
            if (weight > 0f && (_filter == null || _filter(item)))
            {
                items.Add(item);
                weights.Add(weight);
                total += weight;
            }
        }
        return PickByWeight(items, weights, total);
    }
}
