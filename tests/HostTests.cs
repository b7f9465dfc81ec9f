using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The start: the scene loads with its language, and typed keys reach the debug tools.
/// </summary>
public class HostTests : GameTest
{
    [Fact]
    public void StartsAndKeysTakeAScreenshotAndPauseTime()
    {
        StringWriter output = new StringWriter();
        Session session = StartSession(output);
        Assert.Contains("language English", output.ToString());

        session.Run("key Alpha1");
        Assert.Single(Directory.GetFiles(SaveDir, "Screenshot*.png"));

        session.Run("key Alpha2");
        Assert.Equal(0f, Time.timeScale);
        float paused = Time.time;
        session.Run("wait 2");
        Assert.Equal(paused, Time.time);
        Assert.Contains("(paused)", output.ToString());

        session.Run("key Alpha2");
        Assert.Equal(1f, Time.timeScale);
    }
}
