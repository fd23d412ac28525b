// Stand-in for AQUAS water's RenderQueueWaterEditor (written from the game's calls, not the product's code).
using UnityEngine;

public class RenderQueueWaterEditor : MonoBehaviour
{
    public int renderQueueIndex;
}
