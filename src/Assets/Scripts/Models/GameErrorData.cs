using UnityEngine;

namespace Assets.Scripts.Models
{
    /// <summary>
    /// An error logged while the game runs
    /// </summary>
    public class GameErrorData
    {
        public LogType Type { get; private set; }
        public string Condition { get; private set; }
        public string StackTrace { get; private set; }

        public GameErrorData(LogType type, string condition, string stackTrace)
        {
            Type = type;
            Condition = condition;
            StackTrace = stackTrace;
        }
    }
}
