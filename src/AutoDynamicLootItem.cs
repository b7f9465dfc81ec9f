using UnityEngine;

/// <summary>
/// Makes an item definition prefab (equipable or consumable) a loot: its rarity and loot meta
/// level are the item's own.
/// </summary>
public class AutoDynamicLootItem : GenericLootInfo
{
    public Rarity GetRarity()
    {
        EquipableItemPrefab equipable = GetComponent<EquipableItemPrefab>();
        return equipable != null ? equipable.equipmentInfo.rarity : GetComponent<ConsumableItemPrefab>().GetConsumableItemDefinition().rarity;
    }

    public int GetLootMetalevel()
    {
        EquipableItemPrefab equipable = GetComponent<EquipableItemPrefab>();
        return equipable != null ? equipable.equipmentInfo.lootMetalevel : GetComponent<ConsumableItemPrefab>().GetConsumableItemDefinition().lootMetalevel;
    }
}
