// Stand-in for Unity's UnityEngine.Component (engine stand-in; not Unity's code).
namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; private set; }

        public Transform transform => gameObject?.transform;

        public override string name => gameObject?.name;

        internal void Attach(GameObject go)
        {
            gameObject = go;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }
}
