// Stand-in for Unity's UnityEngine.Rendering.ShadowCastingMode (engine stand-in; not Unity's code). Nothing
// in the game uses it; it is here so that the namespace UnityEngine.Rendering, which DoorLeaf.cs imports, exists.
namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
    }
}
