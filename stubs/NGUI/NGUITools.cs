// Stand-in for NGUI's NGUITools (UI toolkit; written from the game's calls, not NGUI's code).
using UnityEngine;

public static class NGUITools
{
    // A copy of the prefab as a child of parent, at the parent's origin, unrotated and unscaled.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab, parent.transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        return go;
    }
}
