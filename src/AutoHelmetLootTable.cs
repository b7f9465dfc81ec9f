/*
 * Narrows the inherited loot table to helmets by zeroing the weight of every other entry.
 */
using UnityEngine;

/// <summary>
/// A loot table of its helmets only.
/// </summary>
public class AutoHelmetLootTable : StaticLootTable
{
    protected override float GetWeight(GenericLootInfo _item, RandomItemOptions _options, int _lootMetaLevel)
    {
        EquipableItemPrefab item = _item.GetComponent<EquipableItemPrefab>();
        // Consumables have no EquipableItemPrefab, so they drop out here too.
        if (item == null || item.equipmentInfo.type != EquipableType.HELMET)
        {
            return 0f;
        }
        return base.GetWeight(_item, _options, _lootMetaLevel);
    }
}
