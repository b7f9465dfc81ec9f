using UnityEngine;

/// <summary>
/// The model of an equipable item in the scene.
/// </summary>
public class EquipableItem : MonoBehaviour
{
    /// <summary>
    /// Gold for an item, by rarity (R1..R5).
    /// </summary>
    private static readonly int[] SELL_VALUE_BY_RARITY = { 20, 50, 120, 300, 750 };

    public EquipableItemPrefab itemPrefab;

    /// <summary>
    /// The gold selling an item gives, which is also what recovering it costs. Each forge level
    /// adds the base value again: an R2 item at forge level 2 sells for 150.
    /// </summary>
    public static int GetItemSellValue(EquipableItemData _item, EquipableItemPrefab _prefab)
    {
        return SELL_VALUE_BY_RARITY[(int)_prefab.equipmentInfo.rarity] * (1 + _item.GetForgeLevel());
    }
}
