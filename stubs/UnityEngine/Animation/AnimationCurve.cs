// Stand-in for Unity's UnityEngine.AnimationCurve (engine stand-in; not Unity's code): the game's curves
// are set in the editor, which is not here, so a curve has no keys and reads 0 everywhere.
using System;

namespace UnityEngine
{
    [Serializable]
    public class AnimationCurve
    {
        public float Evaluate(float time) => 0f;
    }
}
