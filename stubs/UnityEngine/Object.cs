// Stand-in for Unity's UnityEngine.Object (engine stand-in; not Unity's code).
// A destroyed object compares equal to null, as in the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string _name;

        internal bool Destroyed;

        public virtual string name
        {
            get => _name;
            set => _name = value;
        }

        // Destroyed at the end of the current frame (OnDisable, OnDestroy).
        public static void Destroy(Object obj)
        {
            if (obj != null)
            {
                EngineLoop.PendingDestroy.Add(obj);
            }
        }

        // Destroys now: a GameObject with its children and components, or one component.
        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (obj is GameObject go)
            {
                // OnDisable on the whole tree first, then OnDestroy, parents before children.
                List<GameObject> tree = new List<GameObject>();
                CollectTree(go, tree);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.Components.ToArray())
                    {
                        (c as MonoBehaviour)?.Disable();
                    }
                }
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.Components.ToArray())
                    {
                        if (c is MonoBehaviour mb && mb.Awoken)
                        {
                            mb.Call("OnDestroy");
                        }
                        c.Destroyed = true;
                    }
                    g.Destroyed = true;
                    GameObject.Live.Remove(g);
                }
                go.transform.Detach();
            }
            else if (obj is Transform)
            {
                Debug.Write("Can't destroy Transform component of '" + obj.name + "'.", LogType.Error);
                return;
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    mb.Disable();
                    if (mb.Awoken)
                    {
                        mb.Call("OnDestroy");
                    }
                }
                c.gameObject?.Components.Remove(c);
            }
            obj.Destroyed = true;
        }

        private static void CollectTree(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.transform.Children)
            {
                CollectTree(child.gameObject, tree);
            }
        }

        /// <summary>
        /// Sets the flag on any GameObject, child or root. Unity does otherwise: it honours
        /// DontDestroyOnLoad only for root objects, or components on root objects, and logs a
        /// warning for the rest.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                go.DontDestroy = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        // Components of the given type on active objects of the loaded scenes.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> result = new List<T>();
            foreach (GameObject go in GameObject.Live)
            {
                if (go.activeInHierarchy)
                {
                    if (go is T g)
                    {
                        result.Add(g);
                    }
                    foreach (Component c in go.Components)
                    {
                        if (c is T t && !c.Destroyed)
                        {
                            result.Add(t);
                        }
                    }
                }
            }
            return result.ToArray();
        }

        // A copy of the object (of its GameObject with all components, their field values and children).
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject go = original as GameObject ?? (original as Component)?.gameObject;
            return (T)Clone(original, null, go?.transform.position ?? Vector3.zero, go?.transform.rotation ?? Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Clone(original, null, position, rotation);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Clone(original, parent, Vector3.zero, Quaternion.identity);
        }

        private static Object Clone(Object original, Transform parent, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                // MemberwiseClone copies every field, serialized or not, and the copy shares
                // arrays, lists and referenced class instances with the original. Unity instead
                // copies only the serialized fields of such an object.
                Object copy = (Object)original.MemberwiseClone();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = CopyTree(source, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
                }
            }
            root.name = source.name + "(Clone)";
            if (parent != null)
            {
                root.transform.SetParentRaw(parent);
            }
            else
            {
                root.transform.localPosition = position;
                root.transform.localRotation = rotation;
            }
            foreach (Object o in map.Values)
            {
                if (o is GameObject go)
                {
                    go.InScene = true;
                    GameObject.Live.Add(go);
                }
            }
            root.Refresh();
            return map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, false);
            copy.ActiveSelf = source.ActiveSelf;
            copy.tag = source.tag;
            copy.Blank = source.Blank;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.Components)
            {
                if (!(c is Transform) && !c.Destroyed)
                {
                    map[c] = copy.AddComponentRaw(c.GetType());
                }
            }
            foreach (Transform child in source.transform.Children)
            {
                CopyTree(child.gameObject, map).transform.SetParentRaw(copy.transform);
            }
            return copy;
        }

        // Copies what the engine would serialize: the engine's own component state, and for scripts the
        // public or [SerializeField] fields of serializable types; references inside the copied tree are
        // pointed at their copies.
        private static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b)
            {
                ((Behaviour)to).EnabledRaw = b.EnabledRaw;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool native = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (native ? !typeof(Delegate).IsAssignableFrom(f.FieldType) : IsSerialized(f))
                    {
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
                    }
                }
            }
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            return !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType);
        }

        private static bool IsSerializable(Type t)
        {
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializable(t.GetGenericArguments()[0]);
            }
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.IsValueType && t.Namespace == "UnityEngine")
                || (t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System"));
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    // A null field stays null in the copy. Unity instead gives a null array or
                    // list field an empty one, and a null field of a [Serializable] class a new
                    // instance.
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object copy) ? copy : o;
                case Array a:
                    Array array = (Array)a.Clone();
                    for (int i = 0; i < array.Length; i++)
                    {
                        array.SetValue(CopyValue(a.GetValue(i), map), i);
                    }
                    return array;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    IList newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list)
                    {
                        newList.Add(CopyValue(item, map));
                    }
                    return newList;
            }
            Type t = value.GetType();
            if (t.IsValueType || t == typeof(string) || !IsSerializable(t))
            {
                return value;
            }
            // The clone takes the value's runtime type, so a derived instance in a base-typed
            // field stays derived. Unity, without [SerializeReference], copies it by the field's
            // declared type.
            object clone = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(value, clone, t, map);
            return clone;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.Destroyed, bNull = b is null || b.Destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => ReferenceEquals(this, other) || (other is null && Destroyed);

        public override int GetHashCode() => base.GetHashCode();
    }
}
