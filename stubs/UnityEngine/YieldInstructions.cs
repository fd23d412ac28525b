// Stand-in for Unity's UnityEngine.Coroutine, WaitForSeconds, WaitForEndOfFrame and AsyncOperation
// (engine stand-in; not Unity's code). EngineLoop resumes coroutines that yield them.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal readonly MonoBehaviour Owner;
        // The running enumerator on top, the ones that yielded it below.
        internal readonly Stack<IEnumerator> Routines = new Stack<IEnumerator>();
        internal object Waiting;
        internal int WaitFrame;
        internal double WaitUntil;
        internal bool Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            Routines.Push(routine);
        }
    }

    // Resumes in the first frame whose (scaled) time reaches the given seconds after the yield.
    public sealed class WaitForSeconds
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    // Resumes at the end of the frame, after LateUpdate.
    public sealed class WaitForEndOfFrame
    {
    }

    // A coroutine yielding it resumes once isDone is set (by whoever runs the operation).
    public class AsyncOperation
    {
        public bool isDone { get; internal set; }

        public float progress { get; internal set; }
    }
}
