using System.IO;
using Xunit;

/// <summary>
/// Rewards: the chained-match strip shows its stages.
/// </summary>
public class RewardTests : GameTest
{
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
