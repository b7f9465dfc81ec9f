using UnityEngine;

/// <summary>
/// A loot table of its consumables only.
/// </summary>
public class AutoConsumableLootTable : StaticLootTable
{
    protected override float GetWeight(GenericLootInfo _item, RandomItemOptions _options, int _lootMetaLevel)
    {
        if (_item.GetComponent<ConsumableItemPrefab>() == null)
        {
            return 0f;
        }
        return base.GetWeight(_item, _options, _lootMetaLevel);
    }
}
