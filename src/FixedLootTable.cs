using System;
using UnityEngine;

/// <summary>
/// A loot table that gives its loot in the listed order, one per roll, then starts again; weights
/// and rarities play no part.
/// </summary>
public class FixedLootTable : StaticLootTable
{
    private int next;

    /// <summary>
    /// The next loot in order that passes _filter, or null when none does.
    /// </summary>
    public override GenericLootInfo RandomItem(RandomItemOptions _options, int _lootMetaLevel, Predicate<GenericLootInfo> _filter, bool _reduceChance)
    {
        for (int i = 0; i < loot.Count; i++)
        {
            GenericLootInfo item = Resources.Load<GenericLootInfo>(loot[next].lootInfoPath);
            next = (next + 1) % loot.Count;
            if (item != null && (_filter == null || _filter(item)))
            {
                return item;
            }
        }
        return null;
    }
}
