using UnityEngine;

/// <summary>
/// A loot table of its scrap (forge material) only.
/// </summary>
public class AutoScrapLootTable : StaticLootTable
{
    protected override float GetWeight(GenericLootInfo _item, RandomItemOptions _options, int _lootMetaLevel)
    {
        EquipableItemPrefab item = _item.GetComponent<EquipableItemPrefab>();
        if (item == null || item.equipmentInfo.type != EquipableType.SCRAP)
        {
            return 0f;
        }
        return base.GetWeight(_item, _options, _lootMetaLevel);
    }
}
