using System;
using System.IO;
using Reborn.TaskManaging;
using UnityEngine;
using Xunit;

/// <summary>
/// The city: it starts for a new user and loads back from the save, mines produce and are
/// collected within the capacity, buildings upgrade through UPGRADE tasks, capacities and item
/// slots follow the levels.
/// </summary>
public class CityTests : GameTest
{
    [Fact]
    public void NewUserGetsTheStartingCityAndTheNextStartLoadsTheSave()
    {
        StringWriter output = new StringWriter();
        Session session = StartSession(output);
        Assert.Contains("[Headquarters] Headquarters, level 1", output.ToString());
        Assert.Contains("Resources: GOLD 500/650, WOOD 100/650, HARD_COIN 20", output.ToString());
        Assert.Contains("Orbs: RED_SMALL 1", output.ToString());

        Find("Headquarters").UpgradeBuilding(1, false);
        GameFSM.gameData.resources[0].quantity = 321;
        session.Run("quit");

        output = new StringWriter();
        Restart(output);
        Assert.Contains("GOLD 321/650", output.ToString());
        Assert.Contains("Task: UPGRADE Headquarters", output.ToString());
        Assert.Equal(10, CityManager.Instance.entities.Count);
    }

    [Fact]
    public void MineProducesStaysFullAcrossARestartAndATapCollectsWhatFits()
    {
        StringWriter output = new StringWriter();
        Session session = StartSession(output);
        session.Run("wait 101");
        session.Run("quit");
        session = Restart(output = new StringWriter());
        session.Run("wait 1");
        Assert.Contains("[GoldMine] Gold mine, level 1, stores 100 GOLD", output.ToString());

        session.Run("tap GoldMine");
        Assert.Contains("GOLD 600/650", output.ToString());
        session.Run("wait 101");
        string log = Logged(() => session.Run("tap GoldMine"));
        Assert.Contains("GOLD 650/650", output.ToString());
        // The analytics event counts what was added, not what was stored.
        Assert.Contains("[analytics] AddResource GOLD 50 City", log);
        Assert.Equal(50, ((ProductionBuilding)Find("GoldMine")).GetStoredResources());
    }

    [Fact]
    public void UpgradeIsPaidStopsProductionAndRaisesTheLevel()
    {
        Session session = StartSession(new StringWriter());
        ProductionBuilding mine = (ProductionBuilding)Find("GoldMine");
        session.Run("wait 10");
        bool paid = false;

        CityManager.Instance.TryToUpgradeBuilding(mine, mine.GetLevelCosts(1), null, (p, hard) => paid = p);
        Assert.True(paid);
        mine.UpgradeBuilding(mine.GetLevel(), false);
        Assert.Equal(300, FENLAREXResourcesManager.Instance.GetResource(ResourceTypes.GOLD));
        Assert.Equal(0, mine.GetStoredResources());
        Assert.False(TaskManager<TaskTypes>.Instance.HasTaskType(mine, TaskTypes.PRODUCTION));

        // Short of gold and wood: the hard-coin offer is turned down and nothing is taken.
        CityManager.Instance.TryToUpgradeBuilding(mine, mine.GetLevelCosts(2), null, (p, hard) => paid = p);
        FENLAREXBuyHardWindow.Instance.Close();
        Assert.False(paid);
        Assert.Equal(300, FENLAREXResourcesManager.Instance.GetResource(ResourceTypes.GOLD));

        // Done after 20 s, the mine produces at its new level.
        session.Run("wait 31");
        Assert.InRange(mine.GetStoredResources(), 19, 21);
    }

    [Fact]
    public void CapacityAndItemSlotsFollowTheLevels()
    {
        StringWriter output = new StringWriter();
        Session session = StartSession(output);
        session.Run("wait 3");
        Assert.Equal(650, FENLAREXResourcesManager.Instance.GetCapacity(ResourceTypes.GOLD));
        Assert.Equal(10, GameFSM.gameData.armory.standardInventory.Count);
        Assert.Equal(5, GameFSM.gameData.inventoryConsumable.standardInventory.Count);
        // The windows show the slots that each level to the top unlocks.
        foreach (string name in new[] { "Armory", "Storehouse" })
        {
            output.GetStringBuilder().Clear();
            session.Run("tap " + name);
            session.Run("back");
            Assert.Contains("\"Unlocked at level 2\"", output.ToString());
            Assert.Contains("\"Unlocked at level 3\"", output.ToString());
        }

        foreach (string name in new[] { "Warehouse", "Armory", "Storehouse" })
        {
            Find(name).UpgradeBuilding(1, true);
        }
        Assert.Equal(1150, FENLAREXResourcesManager.Instance.GetCapacity(ResourceTypes.GOLD));

        // Slots grow when the buildings start at their new level, never shrink.
        Restart(output).Run("wait 1");
        Assert.Equal(14, GameFSM.gameData.armory.standardInventory.Count);
        Assert.Equal(8, GameFSM.gameData.inventoryConsumable.standardInventory.Count);
    }
}
