// Stand-in for Unity's UnityEngine.Physics, Ray and RaycastHit (engine stand-in; not Unity's code).
// A ray cast tests the enabled colliders of the active scene objects and reports the nearest hit; bodies
// get OnCollisionEnter when they start to touch another collider.
namespace UnityEngine
{
    public static class Physics
    {
        /// <summary>
        /// This value is fixed and can't be assigned. In Unity the same default can be changed by
        /// setting Physics.gravity.
        /// </summary>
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

    // Contacts: after each physics step, the scripts of a body (an object with a Rigidbody and a collider)
    // whose collider starts to touch another one (its box overlaps the other's, or reaches the terrain's
    // ground) get OnCollisionEnter once.
    internal static class Contacts
    {
        private static readonly System.Collections.Generic.HashSet<(Collider, Collider)> _touching = new System.Collections.Generic.HashSet<(Collider, Collider)>();

        internal static void Send()
        {
            var colliders = new System.Collections.Generic.List<Collider>();
            foreach (GameObject go in GameObject.Live)
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.Components)
                    {
                        if (c is Collider collider && collider.enabled && !c.Destroyed)
                        {
                            colliders.Add(collider);
                        }
                    }
                }
            }
            foreach (Collider body in colliders)
            {
                if (body is TerrainCollider || body is CharacterController || body.GetComponent<Rigidbody>() == null)
                {
                    continue;
                }
                foreach (Collider other in colliders)
                {
                    if (other == body || other is CharacterController || Within(other.transform, body.transform))
                    {
                        continue;
                    }
                    if (!Touch(body, other))
                    {
                        _touching.Remove((body, other));
                    }
                    else if (_touching.Add((body, other)))
                    {
                        foreach (Component c in body.gameObject.Components.ToArray())
                        {
                            if (c is MonoBehaviour mb && mb.Running)
                            {
                                // Only the body's scripts get the call, and the Collision is
                                // empty. Unity also tells the other object's scripts, fills the
                                // Collision with contact data, and sends OnCollisionStay and
                                // OnCollisionExit, which never happen here.
                                mb.Call("OnCollisionEnter", new Collision());
                            }
                        }
                    }
                }
            }
        }

        private static bool Within(Transform t, Transform root)
        {
            for (; t != null; t = t.parent)
            {
                if (t == root)
                {
                    return true;
                }
            }
            return false;
        }

        private static bool Touch(Collider body, Collider other)
        {
            Bounds a = body.bounds;
            if (other is TerrainCollider)
            {
                return a.center.y - a.size.y / 2f <= other.transform.position.y;
            }
            Bounds b = other.bounds;
            return System.Math.Abs(a.center.x - b.center.x) * 2f <= a.size.x + b.size.x
                && System.Math.Abs(a.center.y - b.center.y) * 2f <= a.size.y + b.size.y
                && System.Math.Abs(a.center.z - b.center.z) * 2f <= a.size.z + b.size.z;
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
