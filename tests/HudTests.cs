/*
 * Plays the city's HUD through the host session: taps, holds, backs and waits, checked against
 * printed text, resources and the open window. Most tests start past the intro with Begin; the
 * intro test starts its session by hand so it can tap during the fly-over. Some tests set state
 * directly, such as resource quantities, instant upgrades, orbs or a window opened in code, and
 * then drive the rest from the screen. Resource amounts are read through Resource and buildings
 * through Find by id, so a building placed a second time is found as "<id>#2".
 */
using System.Collections.Generic;
using Reborn.TaskManaging;
using UnityEngine;
using Xunit;

/// <summary>
/// The city's HUD and windows as the player reaches them from the host: the intro, a building's
/// window and its upgrade, construction, hard coins for missing resources, the sculptor's statues
/// and their limit, the statue window, the VIP label and an orb cost (C10), the back key and the
/// tooltips of the stat rows and the resource bar.
/// </summary>
public class HudTests : GameTest
{
    [Fact]
    public void TheIntroFliesOverTheNewCityThenGivesTheTapsBack()
    {
        // The session is started without Begin's wait, so the taps below land while the intro is
        // still playing.
        session = StartSession(output);
        Assert.DoesNotContain("Gold 500", output.ToString());

        session.Run("wait 1");
        session.Run("tap GoldMine");
        // A tap during the intro collects nothing: gold stays at 500.
        Assert.Equal(500, Resource(ResourceTypes.GOLD));
        session.Run("wait 2");
        Assert.Contains("\"Gold 500\"", output.ToString());
        // Once the intro ends, the camera rests at its city position and taps reach the buildings
        // again.
        Assert.Equal(new Vector3(0f, 30f, -25f), Camera.main.transform.position);
        session.Run("tap GoldMine");
        Assert.True(Resource(ResourceTypes.GOLD) > 500);
    }

    [Fact]
    public void ABuildingUpgradesFromItsWindowWithResourcesOrAtOnceWithHardCoins()
    {
        Begin();
        // Run clears earlier output first, so the screen holds only what this tap printed.
        string screen = Run("tap Headquarters");
        Assert.Contains("\"UPGRADE HEADQUARTERS TO LEVEL 2\"", screen);
        Assert.Contains("\"Gold 300\"", screen);
        Assert.Contains("\"Experience\"", screen);

        Run("tap UpgradeButton");
        // The upgrade costs 300 gold: 500 − 300 = 200, and the window closes.
        Assert.Equal(200, Resource(ResourceTypes.GOLD));
        Assert.Null(FENLAREXWindow.GetCurrentOpenedWindow());
        // The upgrade lasts long enough that a 31 s wait finishes it.
        Assert.Contains("[Headquarters] Headquarters, level 2", Run("wait 31"));

        screen = Run("tap Warehouse");
        Assert.Contains("\"Storage capacity\"", screen);
        Assert.Contains("\"+500\"", screen);
        // Paying in hard coins upgrades the warehouse at once and leaves gold at 200.
        Run("tap BuyHardButton");
        Assert.Equal(2, Find("Warehouse").GetLevel());
        Assert.Equal(15, Resource(ResourceTypes.HARD_COIN));
        Assert.Equal(200, Resource(ResourceTypes.GOLD));
    }

    [Fact]
    public void ABuildingFromTheCatalogueIsPlacedAndBuilt()
    {
        Begin();
        Run("tap Headquarters", "tap BuyHardButton");
        // The headquarters is first raised for hard coins, so the catalogue opens with gold still
        // at 500.
        string screen = Run("tap Build");
        Assert.Contains("\"Gold mine\"", screen);
        // The mine card shows how many of the allowed mines are already built.
        Assert.Contains("\"1 of 3\"", screen);

        // Picking from the catalogue creates GoldMine#2 unplaced and closes the catalogue.
        Run("tap Gold mine");
        Building mine = Find("GoldMine#2");
        Assert.False(mine.IsPlaced());
        Assert.Null(FENLAREXWindow.GetCurrentOpenedWindow());

        Run("tap GoldMine#2");
        // Tapping the new mine places it and pays its cost: gold goes from 500 to 450.
        Assert.Equal(450, Resource(ResourceTypes.GOLD));
        Assert.Contains("[GoldMine#2] Gold mine, level 1", Run("wait 11"));
        // Once built, the mine is in the saved building list under its "#2" id.
        Assert.Contains("GoldMine#2", GameFSM.gameData.buildings.ConvertAll(b => b.id));
    }

    [Fact]
    public void MissingResourcesAreBoughtWithHardCoinsAndTheUpgradeGoesOn()
    {
        Begin();
        // With 250 gold against the 300-gold upgrade, 50 is missing, and that is the amount the
        // buy window shows.
        GameFSM.gameData.resources[0].quantity = 250;
        Run("tap Headquarters");
        string screen = Run("tap UpgradeButton");
        Assert.Contains("Buy what is missing", screen);
        Assert.Contains("\"50\"", screen);

        // Buying the shortfall spends all 250 gold and 1 hard coin, leaving 19, and starts the
        // upgrade.
        Run("tap BuyHardButton");
        Assert.Equal(0, Resource(ResourceTypes.GOLD));
        Assert.Equal(19, Resource(ResourceTypes.HARD_COIN));
        Assert.True(Find("Headquarters").IsUpgradeActive());
        Assert.Null(FENLAREXWindow.GetCurrentOpenedWindow());
    }

    [Fact]
    public void AnUpgradeEndingUnderTheBuyWindowKeepsWhatIsMissingAndOnlyThePurchaseIsReported()
    {
        Begin();
        // The headquarters is upgraded at once, then the warehouse upgrade starts; it is still
        // running when the armory's buy window opens.
        Run("tap Headquarters", "tap BuyHardButton", "tap Warehouse", "tap UpgradeButton");
        // Gold is lowered so that the armory upgrade opens the buy-missing window.
        GameFSM.gameData.resources[0].quantity = 100;
        Run("hold Armory", "tap UpgradeButton");
        List<bool> outcomes = new List<bool>();
        // Each answer of the buy window is recorded, so the test can check that only the final
        // purchase is reported.
        FENLAREXBuyHardWindow.Instance.OnYesNoEvent += outcomes.Add;

        // The warehouse's upgrade ends under the window, which is built again.
        string screen = Run("wait 21");
        Assert.Contains("Buy what is missing", screen);
        Assert.Contains("\"150\"", screen);
        // When the window is rebuilt as the warehouse upgrade ends, it still shows the missing 150
        // and reports no answer.
        Assert.Empty(outcomes);

        Run("tap BuyHardButton");
        Assert.Equal(new List<bool> { true }, outcomes);
        Assert.True(Find("Armory").IsUpgradeActive());
    }

    [Fact]
    public void WithoutEnoughHardCoinsTheShopOpensAndItsPurchaseIsUnpaid()
    {
        Begin();
        // The resources list is indexed here with index 2 taken as the hard coins, which are set
        // to none.
        GameFSM.gameData.resources[2].quantity = 0;
        Run("tap Headquarters");
        string screen = Run("tap BuyHardButton");
        // Without hard coins the button opens the shop instead, and the headquarters stays at
        // level 1.
        Assert.Contains("\"100 hard coins for 0.99 EUR\"", screen);
        Assert.Equal(1, Find("Headquarters").GetLevel());

        // The shop's purchase does not complete in this host, so no coins arrive.
        screen = Run("tap hardcoins_100");
        Assert.Contains("\"The purchase was not completed\"", screen);
        Assert.Equal(0, Resource(ResourceTypes.HARD_COIN));
        Run("tap ShopCloseButton");
        // Closing the shop leaves a window open beneath it.
        Assert.NotNull(FENLAREXWindow.GetCurrentOpenedWindow());
    }

    [Fact]
    public void AHeldArmoryShowsItsCapacityAndItsUpgradeAddsTheSlotsAtOnce()
    {
        Begin();
        // The headquarters is raised first, the way the infirmary test does before its upgrade.
        Find("Headquarters").UpgradeBuilding(1, true);
        string screen = Run("hold Armory");
        Assert.Contains("\"Weapons capacity\"", screen);
        Assert.Contains("\"+4\"", screen);

        Run("tap UpgradeButton", "wait 26");
        // The finished upgrade adds its slots to the armory inventory at once, for 14, and the
        // window shows 4/14.
        Assert.Equal(14, GameFSM.gameData.armory.standardInventory.Count);
        Assert.Contains("\"Weapons capacity4/14\"", Run("tap Armory"));
    }

    [Fact]
    public void TheCatalogueCardNamesTheTopHeadquartersLevelForAThirdMine()
    {
        Begin();
        Find("Headquarters").UpgradeBuilding(1, true);
        Run("tap Build", "tap Gold mine", "tap GoldMine#2", "wait 11");

        // After a second mine, the card names the headquarters level that a third mine needs.
        Assert.Contains("\"Headquarters level needed: 3\"", Run("tap Build"));
    }

    [Fact]
    public void ABuyIsConfirmedAndPaidThroughTheBuySellWindow()
    {
        Begin();
        List<bool> answers = new List<bool>();
        // The buy window is opened in code with a 100-gold price; the callback records only the
        // bought flag.
        FENLAREXBuySellWindow.Instance.Open("Market", "A cart of wood", "Test", new FENLAREXResourcesCollection(ResourceTypes.GOLD, 100), (_bought, _hardCoins) => answers.Add(_bought), true);
        Assert.Contains("\"Gold 100\"", Run("wait 0.1"));

        Run("tap BuySellButton");
        Assert.Equal(new List<bool> { true }, answers);
        // Confirming pays the price, 500 − 100 = 400, reports true once and closes the window.
        Assert.Equal(400, Resource(ResourceTypes.GOLD));
        Assert.Null(FENLAREXWindow.GetCurrentOpenedWindow());
    }

    [Fact]
    public void TheStatueWindowShowsItsBonusAndTheBuildingsItReaches()
    {
        Begin();
        SculptorStatue prefab = ((Sculptor)Find("Sculptor")).GetStatue(OrbManager.OrbColor.RED, OrbManager.OrbSize.SMALL);
        // The statue prefab from the sculptor is placed as a temporary building, found afterwards
        // as "RedSmallStatue".
        CityManager.Instance.PlaceTempBuilding(prefab);
        SculptorStatue statue = (SculptorStatue)Find("RedSmallStatue");
        // The bonus is registered by hand before the build, with its scope taken from the statue.
        GameFSM.gameData.AddSculptorStatueBonus(new BonusData(statue.GetId(), statue.bonusType, 3), statue.bonusIsGlobal);
        statue.UpgradeBuilding();
        // The 11 s wait finishes the statue's build so its window can open.
        Run("wait 11");

        string screen = Run("tap RedSmallStatue");
        Assert.Contains("Raises the production of the mines around it.", screen);
        Assert.Contains("\"+25% bonus\"", screen);
        Assert.Contains("\"- Gold mine\"", screen);
    }

    [Fact]
    public void AStatueChosenAtTheSculptorIsBuiltWithAnOrbBesideTheMineAndClaimedBack()
    {
        Begin();
        // "x1" is the one small red orb the new city holds.
        Assert.Contains("\"x1\"", Run("tap Sculptor"));
        // The first tap picks the statue and the second places it, which uses the orb: the count
        // drops to 0.
        Run("tap RedSmallStatue", "tap RedSmallStatue");
        Assert.Equal(0, OrbManager.Instance.GetOrbs(OrbManager.OrbColor.RED, OrbManager.OrbSize.SMALL));
        Run("wait 11");
        // A built statue beside the mine raises its hourly production above the base of 3600.
        Assert.True(((ProductionBuilding)Find("GoldMine")).GetProductionRatioInHours() > 3600);
        Assert.Contains("bonus\"", Run("tap RedSmallStatue"));

        // Claiming removes the statue and puts the mine back at 3600 an hour.
        Run("tap ClaimButton");
        Assert.Null(Find("RedSmallStatue"));
        Assert.Equal(3600, ((ProductionBuilding)Find("GoldMine")).GetProductionRatioInHours());
        session = Restart(output);
        // After the restart one medium red orb is held and the statue stays gone.
        Assert.Equal(1, OrbManager.Instance.GetOrbs(OrbManager.OrbColor.RED, OrbManager.OrbSize.MEDIUM));
        Assert.Null(Find("RedSmallStatue"));

        // With no small orb left the choice is refused.
        Assert.Contains("\"Not enough orbs\"", Run("wait 1", "tap Sculptor", "tap RedSmallStatue"));
        Assert.Null(Find("RedSmallStatue"));
    }

    [Fact]
    public void TheSculptorKeepsAsManyStatuesAsItsLevelAllowsPlacedOnesCounted()
    {
        Begin();
        // An extra orb is added, so the limit that stops the second statue is the sculptor's level
        // and not the orb count.
        OrbManager.Instance.Add(new OrbCollection(OrbManager.OrbColor.RED, OrbManager.OrbSize.SMALL, 1));
        Run("tap Sculptor", "tap RedSmallStatue");
        Assert.Contains("\"Maximum reached\"", Run("tap Sculptor", "tap RedSmallStatue"));
        Assert.Null(Find("RedSmallStatue#2"));

        // Raising the headquarters and then the sculptor allows a second statue, which is placed
        // and built as "#2".
        Find("Headquarters").UpgradeBuilding(1, true);
        Find("Sculptor").UpgradeBuilding(1, true);
        Run("back", "tap Sculptor", "tap RedSmallStatue", "tap RedSmallStatue#2", "wait 11");
        Assert.Equal(1, Find("RedSmallStatue#2").GetLevel());
    }

    [Fact]
    public void TheVipLabelIsHiddenWithoutTheSubscriptionAndAStatueCostTurnsRedWhileTheOrbsAreShort()
    {
        Begin();
        string screen = Run("tap Sculptor");
        Assert.DoesNotContain("\"VIP\"", screen);
        // The cost label is not red while the orb is held.
        Assert.NotEqual(Color.red, GameObject.Find("HUD/SculptorWindow/RedSmallStatue/OrbCost/Quantity").GetComponent<UnityEngine.UI.Text>().color);

        // Taking away the only small red orb makes the same label red once the window is opened
        // again.
        OrbManager.Instance.Substract(new OrbCollection[] { new OrbCollection(OrbManager.OrbColor.RED, OrbManager.OrbSize.SMALL, 1) });
        Run("back", "tap Sculptor");
        Assert.Equal(Color.red, GameObject.Find("HUD/SculptorWindow/RedSmallStatue/OrbCost/Quantity").GetComponent<UnityEngine.UI.Text>().color);

        // A cost filled in before it was ever shown keeps its label's colour.
        GameObject costs = UIBuilder.Canvas("Costs");
        // A cost built by hand with a white label and enough-orbs checking is filled in while its
        // canvas is still inactive.
        FENLAREXOrbIconPair cost = UIBuilder.UI("OrbCost", costs).AddComponent<FENLAREXOrbIconPair>();
        cost.icon = UIBuilder.Picture("Icon", cost.gameObject);
        cost.label = UIBuilder.Label("Quantity", cost.gameObject);
        cost.label.color = Color.white;
        cost.checkEnoughOrbs = true;
        cost.Set(OrbManager.OrbColor.RED, OrbManager.OrbSize.SMALL, 0);
        costs.SetActive(true);
        // Showing the canvas afterwards must leave the label white, even though no orb is held.
        Assert.Equal(Color.white, cost.label.color);
    }

    [Fact]
    public void ABadgeCountsTheWoundedGladiatorsAndOpensTheInfirmary()
    {
        Begin();
        // A short wait lets the HUD draw its badges: the infirmary badge shows for the wounded
        // gladiators, and no armory badge is drawn.
        string screen = Run("wait 0.1");
        Assert.Contains("[InfirmaryBadge]", screen);
        Assert.DoesNotContain("[ArmoryBadge]", screen);

        // The badge opens the infirmary window itself.
        Run("tap InfirmaryBadge");
        Assert.Same(CityHud.Instance.infirmaryWindow, FENLAREXWindow.GetCurrentOpenedWindow());
    }

    [Fact]
    public void TheBackKeyClosesTheTopWindowThenAsksBeforeQuitting()
    {
        Begin();
        Run("tap Headquarters", "back");
        Assert.Null(FENLAREXWindow.GetCurrentOpenedWindow());

        // Back with no window open asks before leaving.
        string screen = Run("back");
        Assert.Contains("\"Do you want to leave the game?\"", screen);
        // Answering No keeps the session running; a later Yes sets Quit.
        Run("tap NoButton");
        Assert.False(session.Quit);
        Run("back", "tap YesButton");
        Assert.True(session.Quit);
    }

    [Fact]
    public void HoldingAStatRowOrAResourceShowsItsTooltip()
    {
        Begin();
        Run("tap Warehouse");
        // The tooltip shows only while the row is held; releasing it removes the text.
        Assert.Contains("\"How much of the resource can be stored.\"", Run("hold PropertyInfo"));
        Assert.DoesNotContain("How much of the resource", Run("release PropertyInfo", "tap CloseButton"));

        // Holding a resource on the bar shows its capacity and hourly rate: 150 and 3600 for gold.
        string screen = Run("hold GOLD");
        Assert.Contains("\"Base capacity: / 150\"", screen);
        Assert.Contains("\"Per hour: / 3600\"", screen);
    }
}
