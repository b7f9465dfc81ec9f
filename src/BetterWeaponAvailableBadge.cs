using UnityEngine;

/// <summary>
/// A badge on a fighter that shows while the armory holds an item that would raise its power.
/// </summary>
public class BetterWeaponAvailableBadge : MonoBehaviour
{
    /// <summary>
    /// Looks at the items for _slot, or for every slot with Generic.
    /// </summary>
    public void Initialize(FighterData _data, FighterStats _stats, SlotType _slot)
    {
        bool better = false;
        foreach (EquipableItemData item in GameFSM.gameData.armory.GetAllItems())
        {
            EquipableItemPrefab prefab = FENLAREXEquipableItemManager.Instance.GetItemPrefabObjectData(item.objPath);
            if ((_slot == SlotType.Generic || prefab.equipmentInfo.slotType == _slot) && _data.CanEquip(prefab)
                && FighterManager.Instance.IsFighterBetterEquipped(_data, _stats, prefab.equipmentInfo, item) > 0)
            {
                better = true;
                break;
            }
        }
        gameObject.SetActive(better);
    }
}
