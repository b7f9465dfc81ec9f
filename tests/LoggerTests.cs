/*
 * Hooks lists onto Logger's static info and warning events, sets the threshold to WARNING, and
 * checks which messages are filtered out and how the remaining ones are formatted.
 */
using System.Collections.Generic;
using ElmeNex.Core.Debug;
using Xunit;

/// <summary>
/// U8: level-filtered logging whose messages go to the redirect events.
/// </summary>
public class LoggerTests
{
    [Fact]
    public void MessagesBelowTheLevelAreDroppedAndTheRestRedirected()
    {
        List<string> infos = new List<string>();
        List<string> warnings = new List<string>();
        Logger.DelegateLogInfo onInfo = _m => infos.Add(_m);
        Logger.DelegateLogWarning onWarning = _m => warnings.Add(_m);
        // The events and the level are static and shared across tests, so the finally block
        // unhooks both handlers and resets the level to INFO.
        Logger.OnLogInfo += onInfo;
        Logger.OnLogWarning += onWarning;
        try
        {
            Logger.CurrentLogLevel = LogLevel.WARNING;
            Logger.LogInfo(LogLevel.INFO, "dropped");
            // ERROR is above the WARNING threshold, so this message passes and its format argument
            // is filled in, giving "kept 7".
            Logger.LogInfo(LogLevel.ERROR, "kept {0}", 7);
            // LogWarning takes no level, and its message reaches only the warning event.
            Logger.LogWarning("careful {0}", "now");

            Assert.Equal(new[] { "kept 7" }, infos);
            Assert.Equal(new[] { "careful now" }, warnings);
        }
        finally
        {
            Logger.OnLogInfo -= onInfo;
            Logger.OnLogWarning -= onWarning;
            Logger.CurrentLogLevel = LogLevel.INFO;
        }
    }
}
