using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Rolls a chest's contents into a rewards registry.
/// </summary>
[System.Serializable]
public class ChestRewardGenerator
{
    /// <summary>
    /// Rolls every guaranteed entry of the chest at that loot meta level, adds its hard coins,
    /// and keeps the chest's model path in the registry. With _reduceChance a table gives the
    /// same loot less often.
    /// </summary>
    public RewardsRegistry GenerateReward(ChestReward.ChestRewardInfo _info, int _lootMetaLevel, string _chestPath, bool _reduceChance)
    {
        RewardsRegistry registry = new RewardsRegistry();
        registry.chestPath = _chestPath;
        if (_info.hardCoinsContent > 0)
        {
            RewardCollection hardCoins = new RewardCollection(Resources.Load<ResourceReward>(ResourceTypes.HARD_COIN.ToString()));
            hardCoins.quantity = _info.hardCoinsContent;
            registry.RegisterReward(hardCoins);
        }
        RegisterGuarantee(registry, _info.guaranteeEquipable, _lootMetaLevel, _reduceChance);
        RegisterGuarantee(registry, _info.guaranteeConsumable, _lootMetaLevel, _reduceChance);
        RegisterGuarantee(registry, _info.guaranteeStatues, _lootMetaLevel, _reduceChance);
        RegisterGuarantee(registry, _info.guaranteeForgeStone, _lootMetaLevel, _reduceChance);
        RegisterGuarantee(registry, _info.guaranteeTransmutable, _lootMetaLevel, _reduceChance);
        return registry;
    }

    /// <summary>
    /// How many items the chest gives, hard coins aside.
    /// </summary>
    public int GetNumberOfItemsInRewardChest(ChestReward.ChestRewardInfo _info)
    {
        return Count(_info.guaranteeEquipable) + Count(_info.guaranteeConsumable) + Count(_info.guaranteeStatues) + Count(_info.guaranteeForgeStone) + Count(_info.guaranteeTransmutable);
    }

    private static int Count(List<ChestReward.ItemOrLootTable> _entries)
    {
        int count = 0;
        foreach (ChestReward.ItemOrLootTable entry in _entries)
        {
            count += entry.quantityOrRolls;
        }
        return count;
    }

    private static void RegisterGuarantee(RewardsRegistry _registry, List<ChestReward.ItemOrLootTable> _entries, int _lootMetaLevel, bool _reduceChance)
    {
        RandomReward roller = new RandomReward();
        foreach (ChestReward.ItemOrLootTable entry in _entries)
        {
            RandomItemOptions options = new RandomItemOptions();
            options.rarity = entry.rarity;
            GameObject itemOrTable = Resources.Load<GameObject>(entry.itemOrLootTablePath);
            for (int i = 0; i < entry.quantityOrRolls; i++)
            {
                RewardCollectionMonobehavior reward = roller.GetReward(_lootMetaLevel, options, itemOrTable, null, _reduceChance);
                if (reward != null)
                {
                    _registry.RegisterReward(reward.reward);
                }
            }
        }
    }
}
