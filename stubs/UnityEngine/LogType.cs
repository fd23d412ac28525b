// Stand-in for Unity's UnityEngine.LogType (engine stand-in; not Unity's code).
namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Warning = 2,
        Log = 3,
        Exception = 4
    }
}
