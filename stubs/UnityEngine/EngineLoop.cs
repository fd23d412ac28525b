// Engine stand-in only (not a Unity type): runs the frames that the engine would run. The host calls
// RunFrame in a loop; Reset empties the world between tests.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal const float FixedStep = 0.02f;
        // Game seconds each RunFrame advances Time by.
        internal const float Step = 1f / 30f;

        internal static readonly HashSet<Object> PendingDestroy = new HashSet<Object>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static double _fixedTime;

        // Raised at the start of each frame, before any script runs (for the other engine modules).
        internal static event Action FrameStarting;

        // One frame: Start for new scripts, FixedUpdate (every 0.02 s of game time), Update, coroutines,
        // LateUpdate, destroys, coroutines waiting for the end of frame, destroys.
        public static void RunFrame()
        {
            Time.Frame++;
            Time.Now += Step;
            FrameStarting?.Invoke();
            ForEachRunning(null);
            Time.InFixedUpdate = true;
            while (_fixedTime + FixedStep <= Time.Now + 1e-6)
            {
                _fixedTime += FixedStep;
                ForEachRunning("FixedUpdate");
                Contacts.Send();
            }
            Time.InFixedUpdate = false;
            ForEachRunning("Update");
            RunCoroutines(false);
            ForEachRunning("LateUpdate");
            DestroyPending();
            RunCoroutines(true);
            DestroyPending();
        }

        // Destroys every object (OnDisable/OnDestroy run), stops coroutines, sets Time back to zero,
        // forgets log listeners, loaded resources and the cached PlayerPrefs (the file stays), releases
        // the input and goes back to the first scene with no load pending and no sceneLoaded listener.
        public static void Reset()
        {
            foreach (GameObject go in GameObject.Live.ToArray())
            {
                if (go.transform.parent == null)
                {
                    Object.DestroyNow(go);
                }
            }
            GameObject.Live.Clear();
            PendingDestroy.Clear();
            _coroutines.Clear();
            _fixedTime = 0;
            Time.Now = 0;
            Time.Frame = 0;
            Time.Clock.Restart();
            Application.Reset();
            Resources.Loaded.Clear();
            PlayerPrefs.Reset();
            Input.Reset();
            SceneManagement.SceneManager.Reset();
        }

        // Start (once) then the message, for each enabled script on an active object.
        private static void ForEachRunning(string message)
        {
            foreach (GameObject go in GameObject.Live.ToArray())
            {
                foreach (Component c in go.Components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.Running)
                    {
                        if (!mb.Started)
                        {
                            mb.Started = true;
                            mb.Call("Start");
                        }
                        if (message != null && mb.Running)
                        {
                            mb.Call(message);
                        }
                    }
                }
            }
        }

        // Also called by the host after a tap, which the engine would deliver within a frame.
        internal static void DestroyPending()
        {
            while (PendingDestroy.Count > 0)
            {
                Object[] batch = new Object[PendingDestroy.Count];
                PendingDestroy.CopyTo(batch);
                PendingDestroy.Clear();
                foreach (Object obj in batch)
                {
                    Object.DestroyNow(obj);
                }
            }
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine(owner, routine);
            _coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in _coroutines)
            {
                if (c.Owner == owner)
                {
                    c.Done = true;
                }
            }
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in _coroutines.ToArray())
            {
                if (!c.Done && IsReady(c, endOfFrame))
                {
                    Advance(c);
                }
            }
            _coroutines.RemoveAll(c => c.Done);
        }

        private static bool IsReady(Coroutine c, bool endOfFrame)
        {
            switch (c.Waiting)
            {
                case WaitForEndOfFrame _:
                    return endOfFrame;
                case Coroutine other:
                    return !endOfFrame && other.Done;
                case AsyncOperation operation:
                    return !endOfFrame && operation.isDone;
                case WaitForSeconds _:
                    return !endOfFrame && c.WaitFrame < Time.Frame && Time.Now + 1e-6 >= c.WaitUntil;
                default:
                    return !endOfFrame && c.WaitFrame < Time.Frame;
            }
        }

        // Runs the coroutine to its next yield; a yielded enumerator runs nested until it ends.
        private static void Advance(Coroutine c)
        {
            while (!c.Done)
            {
                IEnumerator top = c.Routines.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.Exception(e);
                    c.Done = true;
                    return;
                }
                if (c.Done)
                {
                    return;
                }
                if (!more)
                {
                    c.Routines.Pop();
                    c.Done = c.Routines.Count == 0;
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    c.Routines.Push(nested);
                    continue;
                }
                c.Waiting = top.Current;
                c.WaitFrame = Time.Frame;
                c.WaitUntil = Time.Now + ((top.Current as WaitForSeconds)?.Seconds ?? 0f);
                return;
            }
        }
    }
}
