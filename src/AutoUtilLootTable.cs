/*
 * Narrows the inherited loot table to UTIL1 and UTIL2 items by zeroing every other entry's weight.
 */
using UnityEngine;

/// <summary>
/// A loot table of its utility items only.
/// </summary>
public class AutoUtilLootTable : StaticLootTable
{
    protected override float GetWeight(GenericLootInfo _item, RandomItemOptions _options, int _lootMetaLevel)
    {
        EquipableItemPrefab item = _item.GetComponent<EquipableItemPrefab>();
        // Non-equipables and other types get 0 whatever the options or meta level.
        if (item == null || (item.equipmentInfo.type != EquipableType.UTIL1 && item.equipmentInfo.type != EquipableType.UTIL2))
        {
            return 0f;
        }
        return base.GetWeight(_item, _options, _lootMetaLevel);
    }
}
