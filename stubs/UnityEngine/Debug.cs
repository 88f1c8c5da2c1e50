// Engine stand-in (not Unity): Debug, its logger and LogType; messages go to standard error.
using System;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public interface ILogger
    {
        bool logEnabled { get; set; }
    }

    public static class Debug
    {
        private sealed class StandInLogger : ILogger { public bool logEnabled { get; set; } = true; }
        private static readonly StandInLogger s_Logger = new StandInLogger();
        private static readonly object s_Lock = new object();

        public static ILogger unityLogger => s_Logger;

        private static void Write(LogType type, object message)
        {
            if (!s_Logger.logEnabled) return;
            lock (s_Lock) Console.Error.WriteLine("[" + type + "] " + message);
        }

        public static void Log(object message) { Write(LogType.Log, message); }
        /// <summary>
        /// Context arguments are ignored here; Unity uses them to highlight the object in the
        /// editor.
        /// </summary>
        public static void Log(object message, Object context) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message); }
        public static void LogAssertion(object message) { Write(LogType.Assert, message); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
        public static void LogException(Exception exception, Object context) { Write(LogType.Exception, exception); }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }
}

namespace UnityEngine.Assertions
{
    // `using UnityEngine.Assertions;` only: the namespace has to exist.
    public static class Assert
    {
        /// <summary>
        /// This throws a plain Exception and is never compiled out; Unity's Assert methods are
        /// conditional on UNITY_ASSERTIONS.
        /// </summary>
        public static void IsTrue(bool condition) { if (!condition) throw new Exception("Assertion failure."); }
    }
}
