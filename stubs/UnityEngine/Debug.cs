// Stand-in for the Unity engine (plain, no renderer): Debug logging to the console, and UnityException.

using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// Writes "[log] ...", "[warning] ..." and "[error] ..." lines to Console.Out.
    /// </summary>
    public static class Debug
    {
        /// <summary>
        /// Stand-in only: when true, Log, LogFormat and print write nothing (warnings and errors still do).
        /// </summary>
        public static bool Quiet { get; set; }

        public static bool isDebugBuild
        {
            get { return true; }
        }

        public static void Log(object _message)
        {
            if (!Quiet)
            {
                Write("log", _message);
            }
        }

        public static void LogFormat(string _format, params object[] _args)
        {
            Log(string.Format(CultureInfo.InvariantCulture, _format, _args));
        }

        public static void LogWarning(object _message)
        {
            Write("warning", _message);
        }

        public static void LogWarningFormat(string _format, params object[] _args)
        {
            LogWarning(string.Format(CultureInfo.InvariantCulture, _format, _args));
        }

        public static void LogError(object _message)
        {
            Write("error", _message);
        }

        public static void LogErrorFormat(string _format, params object[] _args)
        {
            LogError(string.Format(CultureInfo.InvariantCulture, _format, _args));
        }

        public static void LogException(Exception _exception)
        {
            Write("error", _exception);
        }

        public static void LogException(Exception _exception, Object _context)
        {
            LogException(_exception);
        }

        private static void Write(string _kind, object _message)
        {
            string text = _message == null ? "Null" : _message.ToString();
            Console.Out.WriteLine("[" + _kind + "] " + text);
        }
    }

    public class UnityException : Exception
    {
        public UnityException()
        {
        }

        public UnityException(string _message) : base(_message)
        {
        }
    }
}
