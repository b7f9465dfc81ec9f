/*
 * Grants equipment into the armory slot type named by the item's equipment info and checks
 * beforehand whether it fits. CanApplyReward compares free slots of that type with the quantity.
 * While a static reserve flag is on, it also reserves armory slots.
 * ToggleReserveSpaceWhenCanApplyReward sets the flag and clears earlier armory reservations.
 * ApplyReward adds one item per unit of quantity and stops at the first unit with no room.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Rebel Factions/Rewards/New equipment reward", fileName = "EquipmentReward")]
public class EquipableReward : RewardSO
{
    public EquipableItemPrefab itemPrefab;
    /// <summary>
    /// Static, so it is shared by every equipment reward asset; while true, each CanApplyReward
    /// call reserves armory slots.
    /// </summary>
    private static bool reserveSpace = false;

    private static readonly string ARMORY_FULL_ERROR_KEY = "ARMORY_FULL_ERROR";

    public override void ApplyReward(RewardCollection _reward, string _context)
    {
        if (itemPrefab != null)
        {
            Inventory<EquipableItemData> inventory = GameFSM.gameData.armory;
            // Example: quantity 4 with 1 free slot of the item's type adds one item and drops the
            // other three.
            for (int i = 0; i < _reward.quantity; i++)
            {
                EquipableItemData itemData = new EquipableItemData(itemPrefab.infoPrefabPath);
                if (inventory.HasEnoughSpace(itemPrefab.equipmentInfo.slotType, 1))
                {
                    GameFSM.gameData.AddArmoryItem(itemData, itemPrefab.equipmentInfo.slotType, true);
                }
                else
                {
                    break;
                }
            }
        }
    }

    public override string GetResourcesPath()
    {
        return itemPrefab.infoPrefabPath;
    }

    public override string CanApplyReward(RewardCollection _reward, bool _force)
    {
        string error = null;

        // Check inventory spaces to know if we can claim the reward.
        Inventory<EquipableItemData> inventory = GameFSM.gameData.armory;
        int freeSpaces = inventory.GetFreeSlotsCount(itemPrefab.equipmentInfo.slotType);
        bool hasSpace = false;
        // Without force the whole quantity must fit; with force any free slot of that type is
        // enough.
        if (!_force)
            hasSpace = freeSpaces >= _reward.quantity;
        else
            hasSpace = freeSpaces > 0;

        if (!hasSpace)
        {
            error = RebornLocalization.Get(ARMORY_FULL_ERROR_KEY, itemPrefab.equipmentInfo.GetLocalizedName());
        }

        // Reserves the smaller of free slots and quantity, e.g. 3 free and quantity 2 reserves 2,
        // even when an error was set above.
        if (reserveSpace)
        {
            // Reserve space
            for (int i = 0, cnt = Mathf.Min(freeSpaces, _reward.quantity); i < cnt; i++) GameFSM.gameData.ReserveSpaceForArmoryItem();
        }

        return error;
    }

    public override AudioClip GetAudioClip()
    {
        return null;
    }

    public static void ToggleReserveSpaceWhenCanApplyReward(bool _toggle)
    {
        reserveSpace = _toggle;
        // Clearing on every toggle keeps reservations from one batch of checks out of the next.
        GameFSM.gameData.ClearArmoryReservedSlots();
    }
}
