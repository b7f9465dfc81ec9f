/*
 * Each test starts its own session on a StringWriter and reads both the screen text written to it
 * and the armory, storehouse, resources and pending rewards in the game data. Chests are bought by
 * taps after the 4 second intro, and the rewards are claimed or left pending. The restart test
 * resets the engine and clears RandomReward's cache before a new session, so the second run starts
 * like a new launch of the game. The registry, loot and chained-match tests call the reward
 * classes and scene objects directly.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Rewards: the merchant's chests are previewed, bought and claimed into the armory, storehouse
/// and resources; the special offer counts down and its purchase is refused unpaid; an unclaimed
/// chest and the city's level-up gift wait on the HUD badges across a restart and are claimed
/// once; rewards that don't fit stay unclaimed; registries merge; loot follows the rarity
/// weights; the chained-match strip shows its stages.
/// </summary>
public class RewardTests : GameTest
{
    /// <summary>
    /// Like the engine's, the cached item rewards start anew with each run of the game.
    /// </summary>
    public RewardTests()
    {
        // RandomReward keeps a static cache, so it is cleared here, before any test, to keep
        // earlier rolls out of later tests.
        RandomReward.ClearCache();
    }

    private static int Helmets()
    {
        // Counts the R2 helmets in the armory; it is used to see whether a claim added any.
        return GameFSM.gameData.armory.FilterItems(i => i.objPath == "Items/Equipable/Helmet_R2", true).Count;
    }

    /// <summary>
    /// Past the intro, the merchant's royal chest (10 hard coins: 2 hard coins, two weapons and a
    /// consumable) bought.
    /// </summary>
    private static void BuyRoyalChest(Session _session)
    {
        // The wait lets the intro finish before the merchant can be tapped.
        _session.Run("wait 4");
        _session.Run("tap Merchant");
        _session.Run("tap RoyalChestButton");
        _session.Run("tap BuyChestButton");
    }

    [Fact]
    public void MerchantChestIsPreviewedBoughtAndClaimedIntoArmoryStorehouseAndResources()
    {
        StringWriter output = new StringWriter();
        Session session = StartSession(output);
        int armory = GameFSM.gameData.armory.GetAllItems().Count;
        int storehouse = GameFSM.gameData.inventoryConsumable.GetAllItems().Count;

        BuyRoyalChest(session);
        // Carriage returns are removed so that the multi-line blocks match on any line ending.
        string screen = output.ToString().Replace("\r", "");
        Assert.Contains("\"Royal chest\"\n\"Level 1\"\n\"Hard coins 10\"", screen);
        Assert.Contains("\"x3\"\n\"Better odds of rare items\"\n[BuyChestButton]\n\"Buy\"\n\"Hard coins 10\"\n\"x2\"", screen);
        // The chest costs 10 of the 20 starting hard coins.
        Assert.Equal(10, Resource(ResourceTypes.HARD_COIN));
        Assert.Contains("\"x2 HARD_COIN\"", output.ToString());

        session.Run("tap ClaimRewardsButton");
        // Claiming adds the 2 hard coins from the chest, 10 + 2 = 12, two weapons and a
        // consumable, and leaves nothing pending.
        Assert.Equal(12, Resource(ResourceTypes.HARD_COIN));
        Assert.Equal(armory + 2, GameFSM.gameData.armory.GetAllItems().Count);
        Assert.Equal(storehouse + 1, GameFSM.gameData.inventoryConsumable.GetAllItems().Count);
        Assert.Empty(GameFSM.gameData.pendingRewards);
    }

    [Fact]
    public void MerchantPreviewShowsOnlyTheCostOfTheChestItShows()
    {
        StringWriter output = new StringWriter();
        Session session = StartSession(output);
        session.Run("wait 4");
        session.Run("tap Merchant");
        session.Run("tap WoodenChestButton");
        // The preview's backdrop covers the merchant beneath it.
        session.Run("tap RoyalChestButton");
        // The runner reports the tap as finding no target, which shows that the preview covers the
        // merchant's buttons.
        Assert.Contains("Nothing to tap named 'RoyalChestButton'.", output.ToString());
        session.Run("tap ClosePreviewButton");
        // The output is cleared so that the next checks see only the royal chest's preview.
        output.GetStringBuilder().Clear();
        session.Run("tap RoyalChestButton");
        Assert.DoesNotContain("\"x1\"", output.ToString());
        Assert.Contains("[BuyChestButton]\n\"Buy\"\n\"Hard coins 10\"\n\"x2\"", output.ToString().Replace("\r", ""));

        // The missing tokens are paid with hard coins in the window opened over the wooden chest's preview.
        session.Run("tap ClosePreviewButton");
        session.Run("tap WoodenChestButton");
        session.Run("tap BuyChestButton");
        int armory = GameFSM.gameData.armory.GetAllItems().Count;
        int storehouse = GameFSM.gameData.inventoryConsumable.GetAllItems().Count;
        output.GetStringBuilder().Clear();
        session.Run("tap BuyHardButton");
        Assert.Contains("\"Your rewards\"", output.ToString());
        // Paying for the missing tokens takes one hard coin, 20 → 19, and opens the rewards
        // window.
        Assert.Equal(19, Resource(ResourceTypes.HARD_COIN));
        session.Run("tap ClaimRewardsButton");
        Assert.Equal(armory + 1, GameFSM.gameData.armory.GetAllItems().Count);
        Assert.Equal(storehouse + 1, GameFSM.gameData.inventoryConsumable.GetAllItems().Count);
    }

    [Fact]
    public void OfferShowsItsContentsCountsDownAndItsPurchaseIsRefusedUnpaid()
    {
        StringWriter output = new StringWriter();
        Session session = StartSession(output);
        session.Run("wait 4");
        session.Run("tap Merchant");
        // The offer lists its contents: 100 of one resource, 1 uncommon item and 2 common items.
        Assert.Contains("\"x 100\"\n\"x 1\"\n\"Uncommon items\"\n\"x 2\"\n\"Common items\"", output.ToString().Replace("\r", ""));
        session.Run("wait 61");
        // After 61 seconds the countdown has moved on by a minute, to 23h 58m.
        Assert.Contains("\"23h 58m\"", output.ToString());

        session.Run("tap BuyOfferButton");
        Assert.Contains("\"The purchase was not completed\"", output.ToString());
        Assert.Equal(20, Resource(ResourceTypes.HARD_COIN));
        // The failed purchase takes no hard coins and leaves the offer available.
        Assert.True(GameFSM.gameData.OfferAvailable());
    }

    [Fact]
    public void UnclaimedChestStaysOnItsBadgeAcrossARestartAndTheCityLevelUpGiftIsClaimedOnce()
    {
        StringWriter output = new StringWriter();
        Session session = StartSession(output);
        ((Building)CityManager.Instance.GetEntity("Headquarters")).UpgradeBuilding(1, true);
        BuyRoyalChest(session);
        // The rewards window is closed without claiming, so both the chest and the gift stay on
        // their badges.
        session.Run("tap CloseRewardsButton");
        Assert.Contains("[RewardsBadge]", output.ToString());
        Assert.Contains("[GiftsBadge]", output.ToString());
        session.Run("quit");

        Engine.Reset();
        RandomReward.ClearCache();
        session = StartSession(output = new StringWriter());
        session.Run("wait 4");
        Assert.Contains("[RewardsBadge]", output.ToString());
        int helmets = Helmets();
        session.Run("tap GiftsBadge");
        Assert.Contains("\"The city grew! A gift for its new level\"", output.ToString());
        session.Run("tap ClaimRewardsButton");
        // The chest was never claimed, so the 15 hard coins are the 10 left after buying plus the
        // gift's 5, which comes with helmets and 2 small red orbs.
        Assert.Equal(15, Resource(ResourceTypes.HARD_COIN));
        Assert.True(Helmets() > helmets);
        Assert.Equal(2, OrbManager.Instance.GetOrbs(OrbManager.OrbColor.RED, OrbManager.OrbSize.SMALL));
        Assert.Empty(GameFSM.gameData.pendingRewardsFromGifts);
        // Only the text after the last claim command, which the runner writes with a leading "> ",
        // is checked, so that badges drawn earlier are ignored.
        Assert.DoesNotContain("[GiftsBadge]", output.ToString().Substring(output.ToString().LastIndexOf("> tap ClaimRewardsButton")));
    }

    [Fact]
    public void RewardsThatDontFitStayUnclaimedAndPending()
    {
        StringWriter output = new StringWriter();
        Session session = StartSession(output);
        session.Run("wait 1");
        Inventory<EquipableItemData> armory = GameFSM.gameData.armory;
        // Swords are added until no right-weapon slot is free, so the chest's weapons cannot fit.
        while (armory.GetFreeSlotsCount(SlotType.RightWeapon) > 0)
        {
            armory.AddItem(new EquipableItemData("Items/Equipable/Sword_R1"));
        }
        BuyRoyalChest(session);
        session.Run("tap ClaimRewardsButton");

        Assert.Contains("\"The armory is full: no room for ", output.ToString());
        // The coins are not granted either: the whole claim is held back and stays as one pending
        // reward.
        Assert.Equal(10, Resource(ResourceTypes.HARD_COIN));
        session.Run("tap CloseRewardsButton");
        Assert.Single(GameFSM.gameData.pendingRewards);
    }

    [Fact]
    public void MergeAddsQuantitiesAndCountsAndAClaimGrantsOnce()
    {
        StartSession(new StringWriter());
        ResourceReward coins = Resources.Load<ResourceReward>("HARD_COIN");
        RewardsRegistry first = new RewardsRegistry();
        first.RegisterReward(new RewardCollection(coins) { quantity = 2 });
        RewardsRegistry second = new RewardsRegistry();
        second.RegisterReward(new RewardCollection(coins) { quantity = 3 });
        second.RegisterReward(new RewardCollection(coins) { quantity = 4 });

        first.Merge(second);
        // The quantities add up, 2 + 3 + 4 = 9, and all 3 registrations are counted.
        Assert.Equal(9, first.GetRegisteredRewardIfExist<ResourceReward>()[coins].quantity);
        Assert.Equal(3, first.GetNumberOfRewards(coins));

        first.TryToClaimAllRewards("Test");
        first.TryToClaimAllRewards("Test");
        // The second claim grants nothing more: 20 + 9 = 29 hard coins.
        Assert.Equal(29, Resource(ResourceTypes.HARD_COIN));
    }

    [Fact]
    public void LootFollowsTheRarityWeights()
    {
        StartSession(new StringWriter());
        GameObject table = Resources.Load<GameObject>("Loot/CityLevelUp");
        Dictionary<Rarity, int> rolled = new Dictionary<Rarity, int> { { Rarity.R1, 0 }, { Rarity.R2, 0 } };
        for (int i = 0; i < 400; i++)
        {
            rolled[new RandomReward().GetReward(0, RandomItemOptions.DEFAULT, table, null, false).reward.rarity]++;
        }
        // R1 weighs 3, R2 weighs 1.
        Assert.InRange(rolled[Rarity.R1], 260, 340);

        RandomItemOptions rare = new RandomItemOptions();
        rare.rarity = Rarity.R2;
        // Options that ask for R2 make the roll return that rarity.
        Assert.Equal(Rarity.R2, new RandomReward().GetReward(0, rare, table, null, false).reward.rarity);

        // A roll that keeps the chances keeps them in a table inside the table too.
        StaticLootTable outer = new GameObject("Outer").AddComponent<StaticLootTable>();
        outer.loot.Add(new StaticLootTable.LootEntry { lootInfoPath = "Loot/CityLevelUp" });
        // A roll through the table inside the outer one leaves the reduction registry empty.
        Assert.Empty(new RandomReward().GetReward(0, RandomItemOptions.DEFAULT, outer.gameObject, null, false).reductionRegistry);
    }

    [Fact]
    public void ChainedMatchStripShowsItsStages()
    {
        StartSession(new StringWriter()).Run("tap ChainedMatchButton");
        // Stage 2 of the match is the current one: the first stage is played; the fourth stage
        // opens at headquarters level 3.
        ChainedModuleScrollStage[] stages = Object.FindObjectsOfType<ChainedModuleScrollStage>();
        // Three stages are shown, and only the first one, already played, has its blue image on.
        Assert.Equal(new[] { "1", "2", "3" }, System.Array.ConvertAll(stages, _stage => _stage.stageNumber.text));
        Assert.Equal(new[] { true, false, false }, System.Array.ConvertAll(stages, _stage => _stage.blueImg.gameObject.activeSelf));
    }
}
