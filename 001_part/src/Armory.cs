using Reborn;
using UnityEngine;
using Reborn.TaskManaging;
public class Armory : Building
{
    public int baseWeaponsAllowed;

    /// <summary>
    /// Reads and writes go through buildTaskProperty, which must be an ArmoryTaskProperty.
    /// </summary>
    public int[] maxItemsAllowed
    {
        get
        {
            return (buildTaskProperty as ArmoryTaskProperty).maxItemsAllowed;
        }
        set
        {
            (buildTaskProperty as ArmoryTaskProperty).maxItemsAllowed = value;
        }
    }

    /// <summary>
    /// Adds the missing slots when the inventory has fewer than the level's total and never removes
    /// any. Example: 10 slots with a level total of 14 adds 4.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        int capacity = GetItemCapacity();

        ArmoryTaskProperty armoryProperty = buildTaskProperty as ArmoryTaskProperty;
        int level = GetLevel();
        int totalSLots = armoryProperty.GetTotalSlotsForLevel(level);
        if (capacity < totalSLots)
        {
            int difference = totalSLots - capacity;
            GameFSM.gameData.AddArmorySlots(difference);
        }
    }

    /// <summary>
    /// Adds maxItemsAllowed entries from index level-1 up to _level-1. Example: level 2 to _level 4
    /// adds entries 1, 2 and 3. If _level is below the current level, the current count is
    /// returned.
    /// </summary>
    public int GetItemCapacity(int _level)
    {
        int cap = GetItemCapacity();
        //Need to subtract one cause are arrays.
        for (int i = GetLevel() - 1; i < _level; i++)
        {
            cap += maxItemsAllowed[i];
        }
        return cap;
    }

    public int GetItemCapacity()
    {
        return GameFSM.gameData.armory.standardInventory.Count;
    }
}
