using System;
using System.Collections.Generic;
using UnityEngine;

public class Forge : Building
{
    /// <summary>
    /// Raised with the forged item and the items melted into it.
    /// </summary>
    public static event Action<EquipableItemData, List<EquipableItemData>> OnItemForged;

    public int[] maxWeaponForgeMetalevel;

    /// <summary>
    /// Index is building level minus one; out of range gives 0.
    /// </summary>
    public int GetMaxWeaponLevel(int _level)
    {
        if (_level >= maxWeaponForgeMetalevel.Length || _level < 0)
        {
            return 0;
        }
        return maxWeaponForgeMetalevel[_level];
    }
}
