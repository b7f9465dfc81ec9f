using System;
using System.Collections.Generic;

/// <summary>
/// What a chest holds.
/// </summary>
public class ChestReward
{
    /// <summary>
    /// A chest's contents: hard coins, and the guaranteed items and rolls of each kind.
    /// </summary>
    [Serializable]
    public struct ChestRewardInfo
    {
        public int hardCoinsContent;
        public List<ItemOrLootTable> guaranteeEquipable;
        public List<ItemOrLootTable> guaranteeConsumable;
        public List<ItemOrLootTable> guaranteeStatues;
        public List<ItemOrLootTable> guaranteeForgeStone;
        public List<ItemOrLootTable> guaranteeTransmutable;
    }

    /// <summary>
    /// An item given quantityOrRolls times, or a loot table rolled that many times, at a rarity.
    /// </summary>
    [Serializable]
    public class ItemOrLootTable
    {
        /// <summary>
        /// Resources path of the item or table prefab.
        /// </summary>
        public string itemOrLootTablePath;
        public Rarity rarity;
        public int quantityOrRolls = 1;
    }
}
