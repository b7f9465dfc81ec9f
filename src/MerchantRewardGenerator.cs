/*
 * Works out the price, level and contents of one merchant chest, and produces its reward. The
 * chest level comes from GetFightersTweakedMetalevel divided by five. Together with chestQuality,
 * that level picks one entry in the chestInfoScriptable table, and the entry supplies both the
 * cost amount and the chest content. GetChestCost turns the amount into a token or hard-coin price
 * and caches it in a field that AllCostAreConvertibles reads, so GetChestCost must run first.
 * GenerateMerchantReward passes the content and the metalevel to the base ChestRewardGenerator.
 */
using UnityEngine;

[System.Serializable]
public class MerchantRewardGenerator : ChestRewardGenerator
{
	[System.Serializable]
	public enum KindOfChest
	{
		CHALLENGE,
		MULTIPLAYER,
		HARDCOINS,
		EVENT
	}

	public MerchantChestRewardsSO chestInfoScriptable;

	public int hoursToOpen = 1;

	/// <summary>
	/// Metalevels per chest level: metalevels 0–4 give level 0, 5–9 give level 1, and so on.
	/// </summary>
	private const int CHEST_LEVEL_DENOMINATOR = 5;

	public MerchantChestRewardsSO.ChestSize chestQuality;

	/// <summary>
	/// GetChestRarity reads this field rather than chestQuality, so the rarity shown to the player
	/// can differ from the tier used to look up cost and content.
	/// </summary>
	public MerchantChestRewardsSO.ChestSize chestQualityMessage;

	public MerchantRewardGenerator.KindOfChest kindOfChest;

	public string chestPrefabPath;

	public string chestNameKey;

	/// <summary>
	/// Filled by GetChestCost and null until that method has run.
	/// </summary>
	private FENLAREXResourcesCollection[] cost;

	public Vector3 previewWindowModelScale;

	public bool HasResourcesToOpenTheChest()
	{
		return true;
	}

	public FENLAREXResourcesCollection[] GetChestCost()
	{
		// The amount is truncated by the int casts below, so 12.7 becomes 12. The chest kind picks
		// the currency; for challenge and multiplayer chests, chestQuality then picks the wood,
		// silver or gold token.
		float costAmount = this.GetMerchantInfoLevel().cost;
		switch (this.kindOfChest)
		{
		case MerchantRewardGenerator.KindOfChest.CHALLENGE:
			if (this.chestQuality == MerchantChestRewardsSO.ChestSize.LOW)
			{
				this.cost = new FENLAREXResourcesCollection[]
				{
					new FENLAREXResourcesCollection(ResourceTypes.TOKEN_CHALLENGE_WOOD, (int)costAmount)
				};
			}
			if (this.chestQuality == MerchantChestRewardsSO.ChestSize.MID)
			{
				this.cost = new FENLAREXResourcesCollection[]
				{
					new FENLAREXResourcesCollection(ResourceTypes.TOKEN_CHALLENGE_SILVER, (int)costAmount)
				};
			}
			if (this.chestQuality == MerchantChestRewardsSO.ChestSize.HIGH)
			{
				this.cost = new FENLAREXResourcesCollection[]
				{
					new FENLAREXResourcesCollection(ResourceTypes.TOKEN_CHALLENGE_GOLD, (int)costAmount)
				};
			}
			break;
		case MerchantRewardGenerator.KindOfChest.MULTIPLAYER:
			if (this.chestQuality == MerchantChestRewardsSO.ChestSize.LOW)
			{
				this.cost = new FENLAREXResourcesCollection[]
				{
					new FENLAREXResourcesCollection(ResourceTypes.TOKEN_MULTIPLAYER_WOOD, (int)costAmount)
				};
			}
			if (this.chestQuality == MerchantChestRewardsSO.ChestSize.MID)
			{
				this.cost = new FENLAREXResourcesCollection[]
				{
					new FENLAREXResourcesCollection(ResourceTypes.TOKEN_MULTIPLAYER_SILVER, (int)costAmount)
				};
			}
			if (this.chestQuality == MerchantChestRewardsSO.ChestSize.HIGH)
			{
				this.cost = new FENLAREXResourcesCollection[]
				{
					new FENLAREXResourcesCollection(ResourceTypes.TOKEN_MULTIPLAYER_GOLD, (int)costAmount)
				};
			}
			break;
		case MerchantRewardGenerator.KindOfChest.HARDCOINS:
			this.cost = new FENLAREXResourcesCollection[]
			{
				new FENLAREXResourcesCollection(ResourceTypes.HARD_COIN, (int)costAmount)
			};
			break;
		}
		// EVENT matches no case, so this returns the cost cached by an earlier call unchanged, or
		// null if there was none.
		return this.cost;
	}

	public bool AllCostAreConvertibles()
	{
		// Reads the cached cost, so GetChestCost must have been called first; returns false as
		// soon as any cost type is not convertible.
		for (int i = 0; i < this.cost.Length; i++)
		{
			ResourcesOptions<ResourceTypes> resourceOption = FENLAREXResourcesManager.Instance.GetResourceOption(this.cost[i].type);
			if (!resourceOption.isConvertible)
			{
				return false;
			}
		}
		return true;
	}

	public string GetChestModelPath()
	{
		return this.chestPrefabPath;
	}

	public int GetChestRarity()
	{
		return (int)this.chestQualityMessage;
	}

	private int GetLootMetalevelForMerchantRewards()
	{
		return GameFSM.gameData.GetFightersTweakedMetalevel();
	}

	public int GetChestLevel()
	{
		// Example: a metalevel of 12 gives 12 / 5 = 2.4, which floors to level 2.
		return Mathf.FloorToInt(this.GetLootMetalevelForMerchantRewards() / (float)CHEST_LEVEL_DENOMINATOR);
	}

	public string GetChestNameKey()
	{
		return this.chestNameKey;
	}

	public Vector3 GetScaleForModel()
	{
		return this.previewWindowModelScale;
	}

	public RewardsRegistry GenerateMerchantReward()
	{
		ChestReward.ChestRewardInfo chestRewardInfo = this.GetChestRewardInfo();
		return base.GenerateReward(chestRewardInfo, this.GetLootMetalevelForMerchantRewards(), this.chestPrefabPath, true);
	}

	public ChestReward.ChestRewardInfo GetChestRewardInfo()
	{
		return this.GetMerchantInfoLevel().chestContent;
	}

	private MerchantChestRewardsSO.MerchantInfoByLevel GetMerchantInfoLevel()
	{
		// The table needs an entry at the current chest level and, within it, an entry at the
		// integer value of chestQuality.
		return this.chestInfoScriptable.merchantInfoByLevel[this.GetChestLevel()].infoByChestKind[(int)this.chestQuality];
	}
}
