using System.IO;
using Reborn.TaskManaging;
using UnityEngine;
using Xunit;

/// <summary>
/// The city: it starts for a new user and loads back from the save, buildings upgrade through
/// UPGRADE tasks, and capacities and item slots follow the levels.
/// </summary>
public class CityTests : GameTest
{
    private Session Restart(StringWriter _output)
    {
        Engine.Reset();
        return StartSession(_output);
    }

    private static Building Find(string _name)
    {
        return (Building)CityManager.Instance.GetEntity(_name);
    }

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
        Assert.Equal(5, CityManager.Instance.entities.Count);
    }

    [Fact]
    public void UpgradeIsPaidRunsAsATaskAndRaisesTheLevel()
    {
        StringWriter output = new StringWriter();
        Session session = StartSession(output);
        Building headquarters = Find("Headquarters");
        bool paid = false;

        CityManager.Instance.TryToUpgradeBuilding(headquarters, headquarters.GetLevelCosts(1), null, (p, hard) => paid = p);
        Assert.True(paid);
        headquarters.UpgradeBuilding(headquarters.GetLevel(), false);
        Assert.Equal(200, FENLAREXResourcesManager.Instance.GetResource(ResourceTypes.GOLD));
        Assert.True(headquarters.IsUpgradeActive());

        // Short of gold: nothing is taken.
        CityManager.Instance.TryToUpgradeBuilding(headquarters, headquarters.GetLevelCosts(2), null, (p, hard) => paid = p);
        Assert.False(paid);
        Assert.Equal(200, FENLAREXResourcesManager.Instance.GetResource(ResourceTypes.GOLD));

        session.Run("wait 29");
        Assert.Equal(1, headquarters.GetLevel());
        session.Run("wait 2");
        Assert.Contains("[Headquarters] Headquarters, level 2", output.ToString());
        Assert.False(headquarters.IsUpgradeActive());

        // Finished at once with hard coins.
        Building warehouse = Find("Warehouse");
        warehouse.UpgradeBuilding(warehouse.GetLevel(), true);
        Assert.Equal(2, warehouse.GetLevel());
        Assert.Empty(TaskManager<TaskTypes>.Instance.GetActiveTasks(TaskTypes.UPGRADE));
    }

    [Fact]
    public void CapacityAndItemSlotsFollowTheLevels()
    {
        StringWriter output = new StringWriter();
        StartSession(output).Run("wait 1");
        Assert.Equal(650, FENLAREXResourcesManager.Instance.GetCapacity(ResourceTypes.GOLD));
        Assert.Equal(10, GameFSM.gameData.armory.standardInventory.Count);
        Assert.Equal(5, GameFSM.gameData.inventoryConsumable.standardInventory.Count);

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
