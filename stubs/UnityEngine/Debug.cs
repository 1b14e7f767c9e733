// Stand-in for the Unity engine: Debug, the engine's log. What is logged goes to
// Application.logMessageReceived (the host prints it).
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public static class Debug
    {
        public static void Log(object message) => Write(message, LogType.Log, null);
        public static void LogError(object message) => Write(message, LogType.Error, null);

        public static void LogException(Exception exception) =>
            Write(exception.GetType().Name + ": " + exception.Message, LogType.Exception, exception.StackTrace);

        private static void Write(object message, LogType type, string stackTrace) =>
            Application.Log(message == null ? "Null" : message.ToString(), stackTrace ?? "", type);
    }
}
