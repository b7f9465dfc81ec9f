namespace ElmeNex.Core.Debug
{
	/// <summary>
	/// Severity of a log message, in increasing order: Logger drops messages below CurrentLogLevel.
	/// </summary>
	public enum LogLevel
	{
		INFO,
		WARNING,
		ERROR
	}
}
