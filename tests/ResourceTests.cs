/*
 * Each test starts a session with its output discarded and works on
 * FENLAREXResourcesManager.Instance, counting from the starting amounts to check capacity clamps,
 * change events and cost checks.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The player's resources: adding within the city's capacity, paying costs, and shortfalls.
/// The starting city holds GOLD 500/650, WOOD 100/650 and HARD_COIN 20.
/// </summary>
public class ResourceTests : GameTest
{
    private readonly FENLAREXResourcesManager resources;

    public ResourceTests()
    {
        StartSession(new StringWriter());
        resources = FENLAREXResourcesManager.Instance;
    }

    [Fact]
    public void AddingStopsAtCapacityUnlessBoughtAndHardCoinsHaveNone()
    {
        List<string> changes = new List<string>();
        // Every TryAdd raises the event, including one that changes nothing.
        resources.OnResourcesModified += (type, old, now, source) => changes.Add(type + " " + old + ">" + now);

        // 500 + 400 = 900 against a capacity of 650 leaves −250.
        Assert.Equal(-250f, resources.GetCapacityDiff(ResourceTypes.GOLD, 400));
        // With the last argument true only 150 fits, and the amount actually added is returned.
        Assert.Equal(150, resources.TryAdd(ResourceTypes.GOLD, 400, null, true));
        Assert.Equal(0, resources.TryAdd(ResourceTypes.GOLD, 10, null, true));
        // With false the same clamp is skipped, so gold goes past the capacity, to 700.
        Assert.Equal(50, resources.TryAdd(ResourceTypes.GOLD, 50, null, false));
        // Hard coins have no capacity: 20 + 5000 = 5020.
        Assert.Equal(5000, resources.TryAdd(ResourceTypes.HARD_COIN, 5000, null, true));

        Assert.Equal(new[] { "GOLD 500>650", "GOLD 650>650", "GOLD 650>700", "HARD_COIN 20>5020" }, changes);
    }

    [Fact]
    public void CostsArePaidOnlyWhenAllOfThemAreCovered()
    {
        FENLAREXResourcesCollection[] cost = { new FENLAREXResourcesCollection(ResourceTypes.GOLD, 300), new FENLAREXResourcesCollection(ResourceTypes.WOOD, 150) };

        ResourcesCollection<ResourceTypes>[] diff = resources.GetResourcesDiff(cost);
        // The diff is what would be left after paying: gold 500 − 300 = 200, wood 100 − 150 = −50.
        Assert.Equal(200, diff[0].quantity);
        Assert.Equal(-50, diff[1].quantity);
        Assert.False(ResourcesCollection<ResourceTypes>.AllPositives(diff[1]));
        // CleanPositives zeroes the covered entries, leaving only the shortfalls.
        ResourcesCollection<ResourceTypes>.CleanPositives(diff);
        Assert.Equal(0, diff[0].quantity);

        // Wood is short, so nothing at all is paid and gold stays at 500.
        resources.TrySubstract(cost, null);
        Assert.Equal(500, resources.GetResource(ResourceTypes.GOLD));

        resources.TrySubstract(cost[0]);
        // Gold alone is covered, and 500 − 300 = 200.
        Assert.Equal(200, resources.GetResource(ResourceTypes.GOLD));
    }
}
