// Stand-in for Unity's UnityEngine.Light and LensFlare (engine stand-in; not Unity's code).
namespace UnityEngine
{
    public class Light : Behaviour
    {
    }

    public class LensFlare : Behaviour
    {
    }
}
