// Stand-in for Unity's UnityEngine.GameObject (engine stand-in; not Unity's code).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        // Every live object of the loaded scenes, in creation order (prefab templates are not in it).
        internal static readonly List<GameObject> Live = new List<GameObject>();

        internal readonly List<Component> Components = new List<Component>();
        // False for prefab templates (and for copies while Instantiate builds them): no life cycle, not found.
        internal bool InScene;
        // Set by DontDestroyOnLoad: a scene change keeps the root objects carrying it.
        internal bool DontDestroy;
        internal bool ActiveSelf = true;
        // A blank child that a prefab placeholder made for a GameObject field (see Prefabs).
        internal bool Blank;
        // activeInHierarchy as the components were last told (Awake/OnEnable/OnDisable).
        private bool _notifiedActive;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = new Transform();
            transform.Attach(this);
            Components.Add(transform);
            InScene = inScene;
            if (inScene)
            {
                Live.Add(this);
                _notifiedActive = true;
            }
        }

        public Transform transform { get; }

        public GameObject gameObject => this;

        // Camera.main is the enabled camera tagged "MainCamera".
        public string tag { get; set; } = "Untagged";

        public bool activeSelf => ActiveSelf;

        public bool activeInHierarchy => InScene && !Destroyed && ActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (ActiveSelf != value)
            {
                ActiveSelf = value;
                Refresh();
            }
        }

        // Tells the scripts of this object and its children that activeInHierarchy changed.
        internal void Refresh()
        {
            bool active = activeInHierarchy;
            if (active != _notifiedActive)
            {
                _notifiedActive = active;
                foreach (Component c in Components.ToArray())
                {
                    if (c is MonoBehaviour mb)
                    {
                        if (active)
                        {
                            mb.Wake();
                        }
                        else
                        {
                            mb.Disable();
                        }
                    }
                }
            }
            foreach (Transform child in transform.Children.ToArray())
            {
                child.gameObject.Refresh();
            }
        }

        public static GameObject Find(string name)
        {
            return Live.Find(go => go.name == name && go.activeInHierarchy);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.RequiredType) == null)
                {
                    AddComponent(require.RequiredType);
                }
            }
            Component c = AddComponentRaw(type);
            if (c is MonoBehaviour mb && activeInHierarchy)
            {
                mb.Wake();
            }
            return c;
        }

        internal Component AddComponentRaw(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            Components.Add(c);
            return c;
        }

        internal Component GetComponent(Type type) => Components.Find(type.IsInstanceOfType);

        // A blank child asked for a script it doesn't carry gets one.
        public T GetComponent<T>()
        {
            foreach (Component c in Components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            Type type = typeof(T);
            if (Blank && !Destroyed && typeof(MonoBehaviour).IsAssignableFrom(type) && !type.IsAbstract && !(type.Namespace ?? "").StartsWith("UnityEngine"))
            {
                return (T)(object)Prefabs.Carry(this, type);
            }
            return default(T);
        }

        // Depth first over this object and its children, active ones only.
        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> result = new List<T>();
            Collect(this, result);
            return result.ToArray();
        }

        private static void Collect<T>(GameObject go, List<T> result)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.Components)
            {
                if (c is T t)
                {
                    result.Add(t);
                }
            }
            foreach (Transform child in go.transform.Children)
            {
                Collect(child.gameObject, result);
            }
        }
    }
}
