/*
 * Grants consumable items into the generic slots of the consumable inventory and checks beforehand
 * whether they fit. CanApplyReward compares free generic slots with the quantity. While a static
 * reserve flag is on, it also reserves slots through the game data.
 * ToggleReserveSpaceWhenCanApplyReward sets that flag and clears earlier reservations. ApplyReward
 * adds one item per unit of quantity and stops at the first unit that finds no space.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Rebel Factions/Rewards/New consumable reward", fileName = "ConsumableReward")]
public class ConsumableReward : RewardSO
{
    public ConsumableItemPrefab itemPrefab;
    /// <summary>
    /// Static, so it is shared by every consumable reward asset; while true, each CanApplyReward
    /// call reserves slots.
    /// </summary>
    private static bool reserveSpace = false;

    private static readonly string STOREHOUSE_FULL_ERROR_KEY = "STOREHOUSE_FULL_ERROR";

	public override void ApplyReward(RewardCollection _reward, string _context)
	{
        if (itemPrefab != null)
        {
            Inventory<ConsumableItemData> inventory = GameFSM.gameData.inventoryConsumable;
            // Example: quantity 3 with only 2 free slots adds two items, and the break drops the
            // third.
            for (int i = 0; i < _reward.quantity; i++)
            {
                var itemData = new ConsumableItemData(itemPrefab.infoPrefabPath);
                if (inventory.HasEnoughSpace(SlotType.Generic, 1))
                {
                    GameFSM.gameData.AddConsumableItem(itemData, true);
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
        Inventory<ConsumableItemData> inventory = GameFSM.gameData.inventoryConsumable;
        int freeSpaces = inventory.GetFreeSlotsCount(SlotType.Generic);
        bool hasSpace = false;
        // Without force every unit must fit; with force one free slot is enough, e.g. 1 free slot
        // and quantity 3 passes, and ApplyReward then grants a single item.
        if (!_force)
            hasSpace = freeSpaces >= _reward.quantity;
        else
            hasSpace = freeSpaces > 0;

        if (!hasSpace)
        {
            string itemName = RebornLocalization.Get(itemPrefab.GetConsumableItemDefinition().itemKey);
            error = RebornLocalization.Get(STOREHOUSE_FULL_ERROR_KEY, itemName);
        }

        // Reserves as many slots as both are free and are needed, e.g. 2 free and quantity 5
        // reserves 2; this runs whether or not an error was produced.
        if (reserveSpace)
        {
            // Reserve space
            for (int i = 0, cnt = Mathf.Min(freeSpaces, _reward.quantity); i < cnt; i++) GameFSM.gameData.ReserveSpaceForConsumableItem();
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
        GameFSM.gameData.ClearConsumableReservedSlots();
    }
}
