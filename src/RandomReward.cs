/*
 * Resolves a serializable loot reference into a reward component. GetReward inspects the given
 * object, or the configured table. Item prefabs become fresh reward components on clones, and
 * resource and scrap packs build their own. Loot tables pick an entry and the method recurses into
 * that entry's object until a reward or nothing is found. When chance reduction is on, picks are
 * tallied on the returned reward. Reward assets for equipment and consumables are cached in static
 * dictionaries by prefab name and shared by all instances until ClearCache.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class RandomReward
{
	public GameObject table;
	public int rolls = 1;

	/// <summary>
	/// Caps draws from a dynamic curve table, so a table whose picks all sit above the meta level
	/// cannot loop forever.
	/// </summary>
	private static readonly int MAX_LOOPS = 100;

	/// <summary>
	/// Keyed by prefab name, so two prefabs that share a name share one reward asset.
	/// </summary>
	private static Dictionary<string, EquipableReward> cachedRewardsForItems = new Dictionary<string, EquipableReward>();
	private static Dictionary<string, ConsumableReward> cachedRewardsForConsumables = new Dictionary<string, ConsumableReward>();

	public RewardCollectionMonobehavior GetReward(int _lootMetaLevel, RandomItemOptions _options, GameObject _tableOrItem = null, System.Predicate<GenericLootInfo> _filter = null, bool _reduceChance = true)
	{
		if (_tableOrItem == null)
		{
			_tableOrItem = table;
		}

		// Starts with any reward component already on the object; the branches below may replace
		// it.
		RewardCollectionMonobehavior returnReward = _tableOrItem.GetComponent<RewardCollectionMonobehavior>();
		AutoDynamicLootItem autoItem = _tableOrItem.GetComponent<AutoDynamicLootItem>();
        if (autoItem != null)
		{
			bool weaponSelected = autoItem.GetComponent<EquipableItemPrefab>() != null;
			// An object carrying both item components counts as equipment, not as a consumable.
			bool consumableItem = !weaponSelected && autoItem.GetComponent<ConsumableItemPrefab>() != null;

            if (weaponSelected)
			{
				// Equipment entries whose object name contains "TableItemNothing" deliberately
				// yield no reward.
				if (_tableOrItem.name.Contains("TableItemNothing"))
				{
					return null;
				}
				returnReward = CreateWeaponReward(autoItem);
			}
			else if (consumableItem)
			{
				returnReward = CreateConsumableReward(autoItem);
			}
		}
		else if (_tableOrItem.GetComponent<ResourcesPackLootItem>())
		{
			returnReward = _tableOrItem.GetComponent<ResourcesPackLootItem>().InitRandomReward(_lootMetaLevel, _options.rarity);
		}
		else if (_tableOrItem.GetComponent<ScrapPackLootItem>())
		{
			returnReward = _tableOrItem.GetComponent<ScrapPackLootItem>().InitRandomReward(_lootMetaLevel, _options.rarity);
		}

		// A direct reward ends the search; it gets an empty reduction registry that every calling
		// level then adds its pick to.
		if (returnReward != null)
		{
			returnReward.reductionRegistry = new Dictionary<string, Dictionary<string, int>>();
			return returnReward;
		}

		// Holds dynamic entries rejected for exceeding the meta level; they are tallied in the
		// registry too.
		List<GenericLootInfo> filteredItems = new List<GenericLootInfo>();
		GenericLootInfo itemDefinition = null;
		if (_tableOrItem.GetComponent<StaticLootTable>())
		{
			itemDefinition = _tableOrItem.GetComponent<StaticLootTable>().RandomItem(_options, _lootMetaLevel, _filter, _reduceChance);
		}
		else if (_tableOrItem.GetComponent<DynamicCurveLootTable>())
		{
			int loops = 0;
			// Example: at meta level 3, a pick with metaLevelLimit 5 is set aside and another is
			// drawn. A null pick also keeps looping. A non-dynamic pick ends the loop at once.
			// After 101 draws the loop gives up with null.
			while (itemDefinition == null)
			{
				itemDefinition = _tableOrItem.GetComponent<DynamicCurveLootTable>().RandomItem(_options, _lootMetaLevel, _filter, _reduceChance);
				DynamicCurveLootItem item = itemDefinition as DynamicCurveLootItem;
				if (item != null)
				{
					bool filtered = item.metaLevelLimit > _lootMetaLevel;
					if (filtered)
					{
						filteredItems.Add(itemDefinition);
						itemDefinition = null;
					}
				}
				loops++;
				if (loops > MAX_LOOPS)
				{
					break;
				}
			}
		}
		else if (_tableOrItem.GetComponent<FixedLootTable>())
		{
			itemDefinition = _tableOrItem.GetComponent<FixedLootTable>().RandomItem(_options, _lootMetaLevel, _filter, _reduceChance);
		}
		else if (_tableOrItem.GetComponent<AutoWeaponLootTable>())
		{
			itemDefinition = _tableOrItem.GetComponent<AutoWeaponLootTable>().RandomItem(_options, _lootMetaLevel, _filter, _reduceChance);
		}
		else if (_tableOrItem.GetComponent<AutoUtilLootTable>())
		{
			itemDefinition = _tableOrItem.GetComponent<AutoUtilLootTable>().RandomItem(_options, _lootMetaLevel, _filter, _reduceChance);
		}
		else if (_tableOrItem.GetComponent<AutoHelmetLootTable>())
		{
			itemDefinition = _tableOrItem.GetComponent<AutoHelmetLootTable>().RandomItem(_options, _lootMetaLevel, _filter, _reduceChance);
		}
        else if (_tableOrItem.GetComponent<AutoScrapLootTable>())
        {
            itemDefinition = _tableOrItem.GetComponent<AutoScrapLootTable>().RandomItem(_options, _lootMetaLevel, _filter, _reduceChance);
        }
        else if (_tableOrItem.GetComponent<AutoConsumableLootTable>())
        {
            itemDefinition = _tableOrItem.GetComponent<AutoConsumableLootTable>().RandomItem(_options, _lootMetaLevel, _filter, _reduceChance);
        }

        // Reached when no table matched or nothing was drawn; returnReward is null here, because a
        // non-null one returned above.
        if (itemDefinition == null)
		{
			return returnReward;
		}

		// The picked entry may itself be a table, so resolution repeats down the chain.
		returnReward = GetReward(_lootMetaLevel, _options, itemDefinition.gameObject, _filter, _reduceChance);

		if (_reduceChance && returnReward != null)
		{
			// Each table on the path records its pick, keyed by the table object's name and then
			// by the entry's lootInfoPath.
			AddToReductionRegistry(_tableOrItem, itemDefinition, returnReward);
			foreach (var item in filteredItems)
			{
				AddToReductionRegistry(_tableOrItem, item, returnReward);
			}
		}

		return returnReward;
	}

	private RewardCollectionMonobehavior CreateWeaponReward(AutoDynamicLootItem _weapon)
	{
		// Clones the item, so the reward component added next goes on the copy and not the prefab;
		// each call creates a new object.
		_weapon = Object.Instantiate(_weapon);
		RewardCollectionMonobehavior returnReward = _weapon.gameObject.AddComponent<RewardCollectionMonobehavior>();
		EquipableItemPrefab asset = _weapon.GetComponent<EquipableItemPrefab>();
		returnReward.reward = new RewardCollection();
		returnReward.reward.rewardType = LoadEquipableReward(asset);
		returnReward.reward.rarity = asset.equipmentInfo.rarity;
		// Rewards generated from items always carry quantity 1, with the rarity taken from the
		// item's own data.
		returnReward.reward.quantity = 1;
		return returnReward;
	}

    private RewardCollectionMonobehavior CreateConsumableReward(AutoDynamicLootItem _consumable)
    {
        _consumable = Object.Instantiate(_consumable);
        RewardCollectionMonobehavior returnReward = _consumable.gameObject.AddComponent<RewardCollectionMonobehavior>();
        ConsumableItemPrefab asset = _consumable.GetComponent<ConsumableItemPrefab>();
        returnReward.reward = new RewardCollection();
        returnReward.reward.rewardType = LoadConsumableReward(asset);
        ConsumableItemDefinition itemDefinition = asset.GetConsumableItemDefinition();
        returnReward.reward.rarity = itemDefinition.rarity;
        returnReward.reward.quantity = 1;
        return returnReward;
    }

    /// <summary>
    /// The first pick of an entry stores 1; repeats of the same table and entry increment it.
    /// </summary>
    private void AddToReductionRegistry(GameObject _object, GenericLootInfo _itemDefinition, RewardCollectionMonobehavior _collection)
	{
		if (!_collection.reductionRegistry.ContainsKey(_object.name))
			_collection.reductionRegistry.Add(_object.name, new Dictionary<string, int>());
		if (_collection.reductionRegistry[_object.name].ContainsKey(_itemDefinition.lootInfoPath))
			_collection.reductionRegistry[_object.name][_itemDefinition.lootInfoPath]++;
		else
			_collection.reductionRegistry[_object.name].Add(_itemDefinition.lootInfoPath, 1);
	}

	public EquipableReward LoadEquipableReward(EquipableItemPrefab _equipableItemPrefab)
	{
		EquipableReward reward = null;

		// The first prefab loaded under a given name decides which prefab the cached asset points
		// to.
		if (cachedRewardsForItems.ContainsKey(_equipableItemPrefab.name))
		{
			reward = cachedRewardsForItems[_equipableItemPrefab.name];
		}
		else
		{
			reward = ScriptableObject.CreateInstance<EquipableReward>();
			reward.itemPrefab = _equipableItemPrefab;
			reward.name = _equipableItemPrefab.name;
			cachedRewardsForItems.Add(_equipableItemPrefab.name, reward);
		}

		return reward;
	}

	public ConsumableReward LoadConsumableReward(ConsumableItemPrefab _consumableItemPrefab)
	{
		ConsumableReward reward = null;

		if (cachedRewardsForConsumables.ContainsKey(_consumableItemPrefab.name))
		{
			reward = cachedRewardsForConsumables[_consumableItemPrefab.name];
		}
		else
		{
			reward = ScriptableObject.CreateInstance<ConsumableReward>();
			reward.itemPrefab = _consumableItemPrefab;
			reward.name = _consumableItemPrefab.name;
			cachedRewardsForConsumables.Add(_consumableItemPrefab.name, reward);
		}

		return reward;
	}

	/// <summary>
	/// Later loads create new assets instead of reusing the dropped ones.
	/// </summary>
	public static void ClearCache()
    {
		cachedRewardsForItems.Clear();
		cachedRewardsForConsumables.Clear();
    }

	[System.Serializable]
	public class RandomRewardArray
	{
		public RandomReward[] array;
	}
}
