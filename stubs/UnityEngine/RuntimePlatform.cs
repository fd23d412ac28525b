// Stand-in for Unity's UnityEngine.RuntimePlatform (engine stand-in; not Unity's code).
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        IPhonePlayer = 8,
        Android = 11
    }
}
