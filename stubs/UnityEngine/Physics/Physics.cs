// Stand-in for Unity's UnityEngine.Physics, Ray and RaycastHit (engine stand-in; not Unity's code).
// A ray cast tests the enabled colliders of the active scene objects and reports the nearest hit.
namespace UnityEngine
{
    public static class Physics
    {
        public static Vector3 gravity => new Vector3(0f, -9.81f, 0f);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray, out hitInfo, maxDistance, null);

        // The nearest hit within maxDistance; for a moving controller, not the mover itself.
        internal static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, Collider mover)
        {
            hitInfo = default(RaycastHit);
            bool found = false;
            foreach (GameObject go in GameObject.Live)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.Components)
                {
                    if (c is Collider collider && collider.enabled && !c.Destroyed && collider != mover
                        && collider.Raycast(ray, out RaycastHit hit, found ? hitInfo.distance : maxDistance))
                    {
                        hitInfo = hit;
                        found = true;
                    }
                }
            }
            return found;
        }
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 origin { get; }

        public Vector3 direction { get; }

        internal Vector3 GetPoint(float distance) => origin + direction * distance;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }

        public Vector3 point { get; internal set; }

        public float distance { get; internal set; }

        public Transform transform => collider?.transform;
    }
}
