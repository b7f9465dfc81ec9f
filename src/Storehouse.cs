using Reborn.TaskManaging;
using UnityEngine;

public class Storehouse : Building
{
    public int baseConsumablesAllowed;

    public int[] maxItemsAllowed
    {
        get { return ((ArmoryTaskProperty)this.buildTaskProperty).maxItemsAllowed; }
        set { ((ArmoryTaskProperty)this.buildTaskProperty).maxItemsAllowed = value; }
    }

    /* This two methods return the max quantity of slots available for
     * items in this storehouse. HasEnoughStorage checks if such quantity is
     * bigger than the current quantity of items stored (and thus if there's
     * space for one more) */
    public int GetItemCapacity(int _level)
    {
        int value = GetItemCapacity();
        for(int i = GetLevel(); i <= _level; i++)
        {
            value += maxItemsAllowed[i];
        }
        return value;
    }
    public int GetItemCapacity()
    {
        // The live slot count of the consumable inventory, not a level table.
        return GameFSM.gameData.inventoryConsumable.standardInventory.Count;
    }

    protected override void Start()
    {
        base.Start();
        int capacity = GetItemCapacity();
        ArmoryTaskProperty armoryProperty = buildTaskProperty as ArmoryTaskProperty;
        int level = GetLevel();
        int slots = armoryProperty.GetTotalSlotsForLevel(level);
        // Slots are only added up to the level's total, never removed.
        if(capacity<slots)
        {
            GameFSM.gameData.AddConsumableSlots(slots - capacity);
        }
    }

}
