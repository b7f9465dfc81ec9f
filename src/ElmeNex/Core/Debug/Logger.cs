/*
 * Routes info, warning and error messages through one level filter. Each call returns early when
 * its level is below CurrentLogLevel. It then goes to the matching event if there is a subscriber,
 * and otherwise to Unity's console only in debug builds. The params overloads format with
 * string.Format for subscribers and use Unity's Format calls for the console.
 */
using System;
using UnityEngine;

namespace ElmeNex.Core.Debug
{
	public static class Logger
	{
		#region Constants and Fields

		public delegate void DelegateLogInfo(string info);

		public delegate void DelegateLogWarning(string warning);

		public delegate void DelegateLogError(string error);

#pragma warning disable 414
		/// <summary>
		/// Messages whose level compares lower than this are dropped. Warnings and errors test
		/// their fixed WARNING and ERROR levels against it.
		/// </summary>
		static public LogLevel CurrentLogLevel = LogLevel.INFO;
#pragma warning restore 414


		#endregion

		#region Events

		public static event DelegateLogInfo OnLogInfo;

		public static event DelegateLogWarning OnLogWarning;

		public static event DelegateLogError OnLogError;

		#endregion

		#region Methods and Operators

		//----------------------------------------------
		public static void LogInfo(LogLevel logLevel, String info)
		{
			if (logLevel < CurrentLogLevel)
				return;

			// Subscribers replace the console output rather than adding to it, so with any handler
			// attached nothing reaches Unity's log.
			if (null != OnLogInfo)
			{
				OnLogInfo(info);
			}
			else
			{
				// Without a subscriber, release builds produce no output at all.
				if (UnityEngine.Debug.isDebugBuild)
				{
					UnityEngine.Debug.Log(info);
				}
			}

		}
		public static void LogInfo(LogLevel logLevel, String info, params object[] args)
		{
			if (logLevel < CurrentLogLevel)
				return;

			if (null != OnLogInfo)
			{
				// Formatting happens only after the level check, so filtered calls do no
				// formatting.
				OnLogInfo(string.Format(info, args));
			}
			else
			{
				if (UnityEngine.Debug.isDebugBuild)
				{
					UnityEngine.Debug.LogFormat(info, args);
				}
			}
		}


		//----------------------------------------------
		public static void LogWarning(String warning)
		{
			if (LogLevel.WARNING < CurrentLogLevel)
				return;

			if (null != OnLogWarning)
			{
				OnLogWarning(warning);
			}
			else
			{
				if (UnityEngine.Debug.isDebugBuild)
				{
					UnityEngine.Debug.LogWarning(warning);
				}
			}
		}

		public static void LogWarning(String warning, params object[] args)
		{
			if (LogLevel.WARNING < CurrentLogLevel)
				return;

			if (null != OnLogWarning)
			{
				OnLogWarning(string.Format(warning, args));
			}
			else
			{
				if (UnityEngine.Debug.isDebugBuild)
				{
					UnityEngine.Debug.LogWarningFormat(warning, args);
				}
			}
		}

		//----------------------------------------------
		public static void LogError(String err)
		{
			if (LogLevel.ERROR < CurrentLogLevel)
				return;

			if (null != OnLogError)
			{
				OnLogError(err);
			}
			else
			{
				if (UnityEngine.Debug.isDebugBuild)
				{
					UnityEngine.Debug.LogError(err);
				}
			}
		}

		public static void LogError(String error, params object[] args)
		{
			if (LogLevel.ERROR < CurrentLogLevel)
				return;

			if (null != OnLogError)
			{
				OnLogError(string.Format(error, args));
			}
			else
			{
				if (UnityEngine.Debug.isDebugBuild)
				{
					UnityEngine.Debug.LogErrorFormat(error,args);
				}
			}
		}
		#endregion

	}
}
