// Stand-in for Unity's UnityEngine.Debug (engine stand-in; not Unity's code): prints to the console and
// raises Application.logMessageReceived.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Write(message, LogType.Log);

        public static void LogWarning(object message) => Write(message, LogType.Warning);

        public static void LogError(object message) => Write(message, LogType.Error);

        // Lines drawn in the editor's scene view: nothing to draw here.
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
        {
        }

        internal static void Exception(Exception e) => Write(e.GetType().Name + ": " + e.Message, LogType.Exception, e.StackTrace);

        internal static void Write(object message, LogType type, string stackTrace = null)
        {
            string text = message?.ToString() ?? "Null";
            if (stackTrace == null)
            {
                stackTrace = type == LogType.Log ? "" : Environment.StackTrace;
            }
            Console.WriteLine(type == LogType.Log ? text : "[" + type + "] " + text + (type == LogType.Exception ? "\n" + stackTrace : ""));
            Application.Raise(text, stackTrace, type);
        }
    }
}
