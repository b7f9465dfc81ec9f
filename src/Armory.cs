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
        int totalSlots = armoryProperty.GetTotalSlotsForLevel(level);
        if (capacity < totalSlots)
        {
            int difference = totalSlots - capacity;
            GameFSM.gameData.AddArmorySlots(difference);
        }
    }

    /// <summary>
    /// Adds the maxItemsAllowed entries of the levels above the current one, up to index _level.
    /// Example: level 2 to _level 4 adds entries 2, 3 and 4. If _level is not above the current
    /// level's index, the current count is returned.
    /// </summary>
    public int GetItemCapacity(int _level)
    {
        int cap = GetItemCapacity();
        //Arrays start at 0, so GetLevel() is the index of the next level.
        for (int i = GetLevel(); i <= _level; i++)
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
