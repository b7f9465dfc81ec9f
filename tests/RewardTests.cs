using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Rewards: a chest's rolled rewards and the city's level-up gift are shown, wait as pending
/// rewards across a restart, and are claimed once into the armory, storehouse, resources and
/// orbs; rewards that don't fit stay unclaimed; registries merge; loot follows the rarity
/// weights; the chained-match strip shows its stages.
/// </summary>
public class RewardTests : GameTest
{
    /// <summary>
    /// Like the engine's, the cached item rewards start anew with each run of the game.
    /// </summary>
    public RewardTests()
    {
        RandomReward.ClearCache();
    }

    private static int Resource(ResourceTypes _type)
    {
        return FENLAREXResourcesManager.Instance.GetResource(_type);
    }

    private static int Helmets()
    {
        return GameFSM.gameData.armory.FilterItems(i => i.objPath == "Items/Equipable/Helmet_R2", true).Count;
    }

    /// <summary>
    /// The merchant's royal chest (hard coins, two weapons, one consumable) rolled and shown as
    /// bought.
    /// </summary>
    private static void OpenRoyalChest(Session _session)
    {
        MerchantRewardGenerator royal = new MerchantRewardGenerator();
        royal.chestInfoScriptable = Scene.LoadAsset<MerchantChestRewardsSO>("Merchant/MerchantChests");
        royal.chestQuality = MerchantChestRewardsSO.ChestSize.MID;
        royal.chestPrefabPath = "Merchant/Chests/RoyalChest";
        CityHud.Instance.OpenMerchantsRewardsWindow(royal.GenerateMerchantReward(), royal.GetChestModelPath());
        _session.Run("wait 0.1");
    }

    [Fact]
    public void ChestAndCityLevelUpGiftWaitAcrossARestartAndAreClaimedOnce()
    {
        StringWriter output = new StringWriter();
        Session session = StartSession(output);
        ((Building)CityManager.Instance.GetEntity("Headquarters")).UpgradeBuilding(1, true);
        OpenRoyalChest(session);
        Assert.Contains("\"x2 HARD_COIN\"", output.ToString());
        session.Run("tap CloseRewardsButton");
        Assert.Single(GameFSM.gameData.pendingRewards);
        Assert.Single(GameFSM.gameData.pendingRewardsFromGifts);
        session.Run("quit");

        Engine.Reset();
        RandomReward.ClearCache();
        session = StartSession(output = new StringWriter());
        session.Run("wait 1");
        int helmets = Helmets();
        int consumables = GameFSM.gameData.inventoryConsumable.GetAllItems().Count;
        RewardsRegistry gift = GameFSM.gameData.GetFirstPendingReward(true);
        CityHud.Instance.OpenPendingGiftsRewardsWindow(gift);
        session.Run("wait 0.1");
        Assert.Contains("\"The city grew! A gift for its new level\"", output.ToString());
        session.Run("tap ClaimRewardsButton");
        Assert.Equal(25, Resource(ResourceTypes.HARD_COIN));
        Assert.True(Helmets() > helmets);
        Assert.Equal(2, OrbManager.Instance.GetOrbs(OrbManager.OrbColor.RED, OrbManager.OrbSize.SMALL));
        Assert.Empty(GameFSM.gameData.pendingRewardsFromGifts);

        CityHud.Instance.OpenPendingRewardsWindow(GameFSM.gameData.GetFirstPendingReward(false));
        session.Run("tap ClaimRewardsButton");
        Assert.Equal(27, Resource(ResourceTypes.HARD_COIN));
        Assert.True(GameFSM.gameData.inventoryConsumable.GetAllItems().Count > consumables);
        Assert.Empty(GameFSM.gameData.pendingRewards);
        // A claimed collection grants nothing again.
        gift.TryToClaimAllRewards("Test");
        Assert.Equal(27, Resource(ResourceTypes.HARD_COIN));
    }

    [Fact]
    public void RewardsThatDontFitStayUnclaimedAndPending()
    {
        StringWriter output = new StringWriter();
        Session session = StartSession(output);
        session.Run("wait 1");
        Inventory<EquipableItemData> armory = GameFSM.gameData.armory;
        while (armory.GetFreeSlotsCount(SlotType.RightWeapon) > 0)
        {
            armory.AddItem(new EquipableItemData("Items/Equipable/Sword_R1"));
        }
        OpenRoyalChest(session);
        session.Run("tap ClaimRewardsButton");

        Assert.Contains("\"The armory is full: no room for ", output.ToString());
        Assert.Equal(20, Resource(ResourceTypes.HARD_COIN));
        session.Run("tap CloseRewardsButton");
        Assert.Single(GameFSM.gameData.pendingRewards);
    }

    [Fact]
    public void MergeAddsQuantitiesAndCounts()
    {
        StartSession(new StringWriter());
        ResourceReward coins = Resources.Load<ResourceReward>("HARD_COIN");
        RewardsRegistry first = new RewardsRegistry();
        first.RegisterReward(new RewardCollection(coins) { quantity = 2 });
        RewardsRegistry second = new RewardsRegistry();
        second.RegisterReward(new RewardCollection(coins) { quantity = 3 });
        second.RegisterReward(new RewardCollection(coins) { quantity = 4 });

        first.Merge(second);
        Assert.Equal(9, first.GetRegisteredRewardIfExist<ResourceReward>()[coins].quantity);
        Assert.Equal(3, first.GetNumberOfRewards(coins));
    }

    [Fact]
    public void LootFollowsTheRarityWeights()
    {
        StartSession(new StringWriter());
        GameObject table = Resources.Load<GameObject>("Loot/CityLevelUp");
        Random.InitState(7);
        Dictionary<Rarity, int> rolled = new Dictionary<Rarity, int> { { Rarity.R1, 0 }, { Rarity.R2, 0 } };
        for (int i = 0; i < 400; i++)
        {
            rolled[new RandomReward().GetReward(0, RandomItemOptions.DEFAULT, table, null, false).reward.rarity]++;
        }
        // R1 weighs 3, R2 weighs 1.
        Assert.InRange(rolled[Rarity.R1], 270, 330);

        RandomItemOptions rare = new RandomItemOptions();
        rare.rarity = Rarity.R2;
        Assert.Equal(Rarity.R2, new RandomReward().GetReward(0, rare, table, null, false).reward.rarity);
    }

    [Fact]
    public void ChainedMatchStripShowsItsStages()
    {
        StringWriter output = new StringWriter();
        Session session = StartSession(output);
        session.Run("tap ChainedMatchButton");
        string screen = output.ToString().Replace("\r", "");
        // Stage 2 of the match is the current one: the first stage and its rounds are played; the
        // fourth stage opens at headquarters level 3.
        Assert.Contains("\"start\"\n\"played\"\n\"stage\"\n\"1\"\n\"played\"\n\"round\"\n\"played\"\n\"round\"\n\"played\"\n\"stage\"\n\"2\"\n\"->\"\n\"checkpoint stage\"\n\"3\"\n\"round\"\n\"round\"\n\"end\"", screen);
    }
}
