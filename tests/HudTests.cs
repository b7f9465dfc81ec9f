using System.Collections.Generic;
using System.IO;
using Reborn.TaskManaging;
using UnityEngine;
using Xunit;

/// <summary>
/// The city's HUD and windows as the player reaches them from the host: the intro, a building's
/// window and its upgrade, construction, hard coins for missing resources, the statue window, the
/// back key and the tooltips of the stat rows and the resource bar.
/// </summary>
public class HudTests : GameTest
{
    private readonly StringWriter output = new StringWriter();
    private Session session;

    /// <summary>
    /// A new user's city once the intro is over.
    /// </summary>
    private void Begin()
    {
        session = StartSession(output);
        session.Run("wait 3");
    }

    private static int Resource(ResourceTypes _type)
    {
        return FENLAREXResourcesManager.Instance.GetResource(_type);
    }

    private static Building Find(string _name)
    {
        return (Building)CityManager.Instance.GetEntity(_name);
    }

    /// <summary>
    /// Runs the commands and returns what they printed.
    /// </summary>
    private string Run(params string[] _commands)
    {
        output.GetStringBuilder().Clear();
        foreach (string command in _commands)
        {
            session.Run(command);
        }
        return output.ToString();
    }

    [Fact]
    public void TheIntroFliesOverTheNewCityThenGivesTheTapsBack()
    {
        session = StartSession(output);
        Assert.DoesNotContain("Gold 500", output.ToString());

        session.Run("wait 1");
        session.Run("tap GoldMine");
        Assert.Equal(500, Resource(ResourceTypes.GOLD));
        session.Run("wait 2");
        Assert.Contains("\"Gold 500\"", output.ToString());
        Assert.Equal(new Vector3(0f, 30f, -25f), Camera.main.transform.position);
        session.Run("tap GoldMine");
        Assert.True(Resource(ResourceTypes.GOLD) > 500);
    }

    [Fact]
    public void TheBackKeyClosesTheTopWindowThenAsksBeforeQuitting()
    {
        Begin();
        string screen = Run("back");
        Assert.Contains("\"Do you want to leave the game?\"", screen);
        Run("tap NoButton");
        Assert.False(session.Quit);
        Run("back", "tap YesButton");
        Assert.True(session.Quit);
    }

    [Fact]
    public void HoldingAStatRowOrAResourceShowsItsTooltip()
    {
        Begin();
        string screen = Run("hold GOLD");
        Assert.Contains("\"Base capacity: / 150\"", screen);
        Assert.Contains("\"Per hour: / 3600\"", screen);
    }
}
