using UnityEngine;

namespace Assets.Scripts.Models
{
    /// <summary>
    /// An error logged while the game runs
    /// </summary>
    public class GameErrorData
    {
        public string Condition { get; private set; }
        public string StackTrace { get; private set; }

        public GameErrorData(LogType type, string condition, string stackTrace)
        {
            Condition = condition;
            StackTrace = stackTrace;
        }
    }
}
