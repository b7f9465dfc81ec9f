// Stand-in for Fabric's Crashlytics: a report becomes one log line.

namespace Fabric.Crashlytics
{
    /// <summary>
    /// Crash reporting. Nothing is sent anywhere; each report is written to the log.
    /// </summary>
    public static class Crashlytics
    {
        /// <summary>
        /// Logs "[crashlytics] name: reason". The stack trace is not printed.
        /// </summary>
        public static void RecordCustomException(string _name, string _reason, string _stackTrace)
        {
            UnityEngine.Debug.Log("[crashlytics] " + _name + ": " + _reason);
        }
    }
}
