using UnityEngine;

public class ClanBuilding : Building
{
    public int[] maxCapacityForLevel;

    /// <summary>
    /// Index is building level minus one; out of range gives 0.
    /// </summary>
    public int GetMaxCapacity(int _level)
    {
        if (_level >= maxCapacityForLevel.Length || _level < 0)
        {
            return 0;
        }
        return maxCapacityForLevel[_level];
    }
}
