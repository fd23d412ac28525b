// Stand-in for Unity Standard Assets' UnityStandardAssets.ImageEffects.SunShafts (written from the game's calls, not the product's code).
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class SunShafts : MonoBehaviour
    {
        public Transform sunTransform;
    }
}
