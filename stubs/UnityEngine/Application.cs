// Stand-in for the Unity engine: Application. The host sets persistentDataPath (where
// PlayerPrefs and saves are kept) and reads isQuitting after a frame.
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static string persistentDataPath { get; set; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-data");
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static string identifier { get; set; } = "com.game.idle";
        public static int targetFrameRate { get; set; } = -1;
        public static bool isQuitting { get; private set; }

        /// <summary>Asks the host to quit after this frame.</summary>
        public static void Quit() { isQuitting = true; }

        internal static void Log(string condition, string stackTrace, LogType type) =>
            logMessageReceived?.Invoke(condition, stackTrace, type);
    }
}
