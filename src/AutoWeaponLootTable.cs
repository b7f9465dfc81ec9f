/*
 * Keeps from the inherited loot table only the equipable types IsWeaponUtilOrHelmet accepts other
 * than HELMET, UTIL1 and UTIL2; every other entry weighs 0.
 */
using UnityEngine;

/// <summary>
/// A loot table of its weapons and shields only.
/// </summary>
public class AutoWeaponLootTable : StaticLootTable
{
    protected override float GetWeight(GenericLootInfo _item, RandomItemOptions _options, int _lootMetaLevel)
    {
        EquipableItemPrefab item = _item.GetComponent<EquipableItemPrefab>();
        // Removes the helmet and utility types from whatever IsWeaponUtilOrHelmet accepts.
        if (item == null || !FENLAREXEquipableItemManager.IsWeaponUtilOrHelmet(item.equipmentInfo.type) || item.equipmentInfo.type == EquipableType.HELMET
            || item.equipmentInfo.type == EquipableType.UTIL1 || item.equipmentInfo.type == EquipableType.UTIL2)
        {
            return 0f;
        }
        return base.GetWeight(_item, _options, _lootMetaLevel);
    }
}
