/*
 * Collects rewards for one grant, keyed by reward class and then by reward asset. Repeated
 * registrations of an asset are merged into one collection and counted. GetAllRewardsInOrder
 * flattens everything by rarity for checking and claiming. CheckApplyRewardErrors turns on slot
 * reservation for equipment and consumables around its checks. SaveableRegistry converts the
 * registry to a form keyed by resource path for saving, and LoadRegistry builds it back.
 */
using System;
using System.Collections.Generic;

public class RewardsRegistry
{
	/// <summary>
	/// Stays empty until the registry is first converted for saving, which assigns a new GUID.
	/// </summary>
	private string id;

	public bool isAGift = false;
	public string msg = null;
	public string chestPath = null;

	// Is there any reward that needs to be claimed ?
	public bool rewardExist = false;

	public string Id
	{
		get
		{
			return id;
		}
		private set
		{
			id = value;
		}
	}

	/// <summary>
	/// Indexed by reward scriptable object type, by resource scriptable.
	/// </summary>
	public Dictionary<Type, Dictionary<RewardSO, RewardCollection>> rewards = new Dictionary<Type, Dictionary<RewardSO, RewardCollection>>();
	/// <summary>
	/// Uses the same keys as rewards, but counts registrations rather than summing quantities.
	/// </summary>
	private Dictionary<Type, Dictionary<RewardSO, int>> rewardsStats = new Dictionary<Type, Dictionary<RewardSO, int>>();

	public void RegisterReward(RewardCollection _reward)
	{
		Type type = _reward.rewardType.GetType();

		// Non-positive quantities are dropped before any entry is created, so a type key exists
		// only with at least one reward.
		if(_reward.quantity <= 0)
        {
			return;
        }

		if (!rewards.ContainsKey(type))
		{
			rewards.Add(type, new Dictionary<RewardSO, RewardCollection>());
			rewardsStats.Add(type, new Dictionary<RewardSO, int>());
		}
		if (!rewards[type].ContainsKey(_reward.rewardType))
		{
			// The registry keeps its own collection per asset, seeded with the first
			// registration's rarity, and merges every registration into it.
			RewardCollection reward = new RewardCollection(_reward.rewardType);
			reward.rarity = _reward.rarity;
			rewards[type].Add(_reward.rewardType, reward);
			rewardsStats[type].Add(_reward.rewardType, 0);
		}
		rewards[type][_reward.rewardType].MergeReward(_reward);
		rewardsStats[type][_reward.rewardType]++;

	}

	/// <summary>
	/// Matches the exact type only, so rewards of subclasses of T are not included; returns null
	/// rather than empty when the type is absent.
	/// </summary>
	public Dictionary<T, RewardCollection> GetRegisteredRewardIfExist<T>() where T : RewardSO
	{
		Type type = typeof(T);
		Dictionary<T, RewardCollection> result = null;
		if (rewards.ContainsKey(type))
		{
			result = new Dictionary<T, RewardCollection>(rewards[type].Count);
			foreach (var item in rewards[type])
			{
				result.Add((T)item.Key, item.Value);
			}
		}
		return result;
	}

	public Dictionary<T, int> GetRegisteredRewardCountIfExist<T>() where T : RewardSO
	{
		Type type = typeof(T);
		Dictionary<T, int> result = null;
		if (rewardsStats.ContainsKey(type))
		{
			result = new Dictionary<T, int>(rewardsStats[type].Count);
			foreach (var item in rewardsStats[type])
			{
				result.Add((T)item.Key, item.Value);
			}
		}
		return result;
	}

	/// <summary>
	/// Flattens every stored collection into one list, then sorts it by rarity.
	/// </summary>
	public List<RewardCollection> GetAllRewardsInOrder()
    {
		List<RewardCollection> allRewards = new List<RewardCollection>();
        foreach (var listOfRewards in rewards)
        {
            foreach (var reward in listOfRewards.Value)
            {
				allRewards.Add(reward.Value);
            }
        }

		// Order per rarity.
		for(int i = 0; i < allRewards.Count; i++)
        {
            for (int j = i + 1; j < allRewards.Count; j++)
            {
				RewardCollection first = allRewards[i];
				RewardCollection second = allRewards[j];
				// An entry moves ahead when its Rarity value is greater and it is not NONE, so
				// higher values come first; equal rarities may change order.
				if (second.rarity != Rarity.NONE && second.rarity > first.rarity)
				{
					RewardCollection temp = first;
					allRewards[i] = allRewards[j];
					allRewards[j] = temp;
				}
			}
		}
		return allRewards;
	}

	public void RegisterFixedRewardsHelper(RewardCollection[] _fixedRewards)
	{
		foreach (RewardCollection reward in _fixedRewards)
		{
			// Null entries are skipped.
			if (reward == null) { continue; }

			RegisterReward(reward);
		}
	}

	public void RegisterRandomRewardsHelper(RandomReward[] _randomRewards, int _lootMetaLevel)
	{
		if (_randomRewards == null)
		{
			return;
		}
		foreach (RandomReward reward in _randomRewards)
		{
			// Each entry is resolved once, with default options and chance reduction on; entries
			// that resolve to nothing add no reward.
			RewardCollectionMonobehavior rewardPrefab = reward.GetReward(_lootMetaLevel, RandomItemOptions.DEFAULT);
			if (rewardPrefab != null)
			{
				RewardCollection randomReward = rewardPrefab.reward;
				RegisterReward(randomReward);
			}
		}
	}

	public bool HasRewards()
	{
		// Only checks whether any reward type was registered.
		return rewards.Count > 0;
	}

	/// <summary>
	/// Check the rewards held in this registry and returns if there is any issue when e.g. an item inventory is full.
	/// </summary>
	/// <returns>An array of all errors that could block applying each reward in the registry.</returns>
	public string[] CheckApplyRewardErrors()
	{
		List<string> errors = new List<string>();
		// Turning reservation on also clears leftovers, so every item reward checked in the loop
		// reserves its slots; turning it off afterwards clears them again.
		EquipableReward.ToggleReserveSpaceWhenCanApplyReward(true);
		ConsumableReward.ToggleReserveSpaceWhenCanApplyReward(true);

		List<RewardCollection> allRewards = GetAllRewardsInOrder();
		for (int iRewards = 0; iRewards < allRewards.Count; iRewards++)
		{
			RewardCollection collection = allRewards[iRewards];
			// Checks without force, so an item reward needs room for its whole quantity.
			string rewardError = collection.CanApplyReward(false);
			if (!string.IsNullOrEmpty(rewardError))
			{
				errors.Add(rewardError);
			}
		}

		EquipableReward.ToggleReserveSpaceWhenCanApplyReward(false);
		ConsumableReward.ToggleReserveSpaceWhenCanApplyReward(false);

		// Returns null rather than an empty array when nothing blocks.
		return errors.Count > 0 ? errors.ToArray() : null;
	}

	public void TryToClaimAllRewards(string _context, bool _force = true)
	{
		List<RewardCollection> allRewards = GetAllRewardsInOrder();
		for(int iRewards = 0; iRewards < allRewards.Count; iRewards++)
        {
			RewardCollection collection = allRewards[iRewards];
			// Rewards that fail the check are skipped and the rest are still applied. The default
			// force lets partly fitting item rewards through.
			string error = collection.CanApplyReward(_force);
			if (string.IsNullOrEmpty(error))
            {
				collection.ApplyReward(_context);
            }
        }
	}

	public void Merge(RewardsRegistry _other)
	{
		if (_other == null) { return; }

		foreach (KeyValuePair<Type, Dictionary<RewardSO, RewardCollection>> rewardsByType in _other.rewards)
		{
			foreach (KeyValuePair<RewardSO, RewardCollection> collection in rewardsByType.Value)
			{
				RegisterReward(collection.Value);
				Type type = collection.Value.rewardType.GetType();
				// RegisterReward already added 1, so adding the other count minus one sums both.
				// Example: 2 here and 3 there gives 2 + 1 + 2 = 5.
				rewardsStats[type][collection.Value.rewardType] += (_other.rewardsStats[type][collection.Value.rewardType] - 1);
			}
		}
	}

	public int GetTotalNumberOfRewards(bool _ignoreQuantities)
	{
		int total = 0;
		foreach (KeyValuePair<Type, Dictionary<RewardSO, int>> reward in rewardsStats)
		{
			foreach (var item in reward.Value)
			{
				// Depends if we want to count rewards for themselves (which count as 1 instance) or the goods.
				// E.g. if we win 10 chests, it will count as 1 "system message", or if we win 10.000 resources it will count as 1 system message as well
				if (_ignoreQuantities)
                {
					// Counts each distinct asset once.
					++total;
                }
				else
                {
					// Adds registration counts, not item or resource quantities.
					total += item.Value;
				}
			}
		}
		return total;
	}

	public int GetNumberOfRewards(RewardSO _reward)
    {
		int result = 0;

        // Looks the asset up by its runtime type and returns 0 when it was never registered.
        if (rewardsStats.ContainsKey(_reward.GetType()))
		{
			var statsOfType = rewardsStats[_reward.GetType()];
            if (statsOfType.ContainsKey(_reward))
            {
				result = statsOfType[_reward];
            }
        }

		return result;
    }

	public void StoreInPendingRewards()
	{
		// Hands this registry to the game data and saves at once.
		GameFSM.gameData.StorePendingReward(this);
		SaveGameManager.Instance.SaveGame();
	}

	public override string ToString()
	{
		return $"[RewardsRegistry: Id={Id}]";
	}

	// Saveable registry
	public class SaveableRegistry
	{
		public string id;

		public bool isAGift = false;
		public string msg = null;
		public string chestPath = null;

		/// <summary>
		/// Indexed by reward scriptable object type, by resource scriptable.
		/// </summary>
		public Dictionary<Type, Dictionary<string, RewardCollection>> saveableRewards = new Dictionary<Type, Dictionary<string, RewardCollection>>();

		public SaveableRegistry()
		{}

		public SaveableRegistry(RewardsRegistry _rewardsRegistry)
		{
			if (string.IsNullOrEmpty(_rewardsRegistry.id))
			{
				// Writes the new id back to the live registry, so later saves of the same registry
				// keep that id.
				_rewardsRegistry.id = Guid.NewGuid().ToString();
			}
			id = _rewardsRegistry.id;

			isAGift = _rewardsRegistry.isAGift;
			msg = _rewardsRegistry.msg;
			chestPath = _rewardsRegistry.chestPath;

			var registry = _rewardsRegistry.rewards;
			foreach (KeyValuePair<Type, Dictionary<RewardSO, RewardCollection>> rewardsByType in registry)
			{
				Type type = rewardsByType.Key;
				if (!saveableRewards.ContainsKey(type))
				{
					saveableRewards.Add(type, new Dictionary<string, RewardCollection>());
				}
				
				foreach (KeyValuePair<RewardSO, RewardCollection> rewardEntry in rewardsByType.Value)
				{
					if (rewardEntry.Value.IsAlreadyClaimed()) { continue; } // Do not save anything if the reward has already been claimed
					// Keyed by resource path; if two assets of one type share a path, only the
					// first is kept.
					string key = rewardEntry.Key.GetResourcesPath();

					if (!saveableRewards[type].ContainsKey(key))
					{
						saveableRewards[type].Add(key, rewardEntry.Value);
					}
				}
			}
		}

		public RewardsRegistry LoadRegistry()
		{
			RewardsRegistry registry = new RewardsRegistry();
			registry.id = this.id;
			registry.msg = this.msg;
			registry.isAGift = this.isAGift;
			registry.chestPath = this.chestPath;
			foreach (KeyValuePair<Type, Dictionary<string, RewardCollection>> rewardsByType in this.saveableRewards)
			{
				foreach (KeyValuePair<string, RewardCollection> rewardByName in rewardsByType.Value)
				{
					string name = rewardByName.Key;
					// LoadAndIni rebuilds the collection from its type and path; entries whose
					// asset comes back null are dropped.
					RewardCollection reward = rewardByName.Value.LoadAndIni(rewardsByType.Key, name);
					if (reward.rewardType != null)
					{
						// Registration counts are not saved, so each loaded entry starts again at
						// a count of 1.
						registry.RegisterReward(reward);
					}
				}
			}
			return registry;
		}

		public bool HasRewards()
        {
			// A registry with a null dictionary counts as empty.
			return saveableRewards != null && saveableRewards.Count > 0;
        }
	}
}
