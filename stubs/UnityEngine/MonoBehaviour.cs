// Stand-in for Unity's UnityEngine.MonoBehaviour (engine stand-in; not Unity's code).
// The engine's messages (Awake, OnEnable, Start, Update, ...) are found by name, public or not.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        private static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();

        internal bool Awoken;
        internal bool Started;
        // OnEnable was called and OnDisable not yet.
        private bool _onEnabled;

        // Enabled and on an active object: gets Start/Update/LateUpdate/FixedUpdate.
        internal bool Running => _onEnabled && !Destroyed;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.Write("Coroutine couldn't be started because the the game object '" + name + "' is inactive!", LogType.Error);
                return null;
            }
            return EngineLoop.Start(this, routine);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = FindMethod(GetType(), methodName, 1);
            if (m == null)
            {
                Debug.Write("Coroutine '" + methodName + "' couldn't be started!", LogType.Error);
                return null;
            }
            return StartCoroutine((IEnumerator)m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, new[] { value }, null));
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.Owner == this)
            {
                routine.Done = true;
            }
        }

        public void StopAllCoroutines()
        {
            EngineLoop.StopAll(this);
        }

        internal void Wake()
        {
            if (!Awoken)
            {
                Awoken = true;
                Call("Awake");
            }
            if (EnabledRaw && !_onEnabled && gameObject.activeInHierarchy && !Destroyed)
            {
                _onEnabled = true;
                Call("OnEnable");
            }
        }

        // The object went inactive or is being destroyed: OnDisable, and its coroutines stop.
        internal void Disable()
        {
            EngineLoop.StopAll(this);
            if (_onEnabled)
            {
                _onEnabled = false;
                Call("OnDisable");
            }
        }

        internal void EnabledChanged()
        {
            if (EnabledRaw && Awoken)
            {
                Wake();
            }
            else if (!EnabledRaw && _onEnabled)
            {
                _onEnabled = false;
                Call("OnDisable");
            }
        }

        // Calls the named message if the script has it; an exception is logged, as the engine does.
        internal void Call(string message, params object[] args)
        {
            Type type = GetType();
            MethodInfo m;
            lock (_messages)
            {
                if (!_messages.TryGetValue((type, message), out m))
                {
                    m = FindMethod(type, message, args.Length);
                    _messages[(type, message)] = m;
                }
            }
            if (m == null)
            {
                return;
            }
            try
            {
                m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.Exception(e);
            }
        }

        private static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == parameterCount)
                    {
                        return m;
                    }
                }
            }
            return null;
        }
    }
}
