// Stand-in for Unity's UnityEngine.Application (engine stand-in; not Unity's code).
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        private static string _persistentDataPath;

        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        // The game is the Android build (Google Play).
        public static RuntimePlatform platform => RuntimePlatform.Android;

        // Frames run when the host runs them (EngineLoop.RunFrame).
        public static int targetFrameRate { set { } }

        // The host may set the folder (stand-in only); by default a folder under the temp dir. It exists.
        public static string persistentDataPath
        {
            get
            {
                string path = _persistentDataPath ?? Path.Combine(Path.GetTempPath(), "UnityEngineStandIn", "persistentData");
                Directory.CreateDirectory(path);
                return path;
            }
            set => _persistentDataPath = value;
        }

        // Raised by Quit: the host ends the program.
        public static event System.Action quitting;

        public static void Quit()
        {
            quitting?.Invoke();
        }

        internal static void Raise(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }

        internal static void Reset()
        {
            logMessageReceived = null;
            quitting = null;
        }
    }
}
