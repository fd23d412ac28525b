// Stand-in for Unity's UnityEngine.Collider, BoxCollider, CapsuleCollider, CharacterController and TerrainCollider
// (engine stand-in; not Unity's code). Ray casts hit a collider's box (its local box through its
// transform) or, for the terrain, its flat ground; no other physics is simulated.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        // The size of the collider's box and its centre, in its object's space.
        internal virtual Vector3 LocalSize => Vector3.zero;

        internal virtual Vector3 LocalCenter => Vector3.zero;

        // The world box around the collider's box.
        public Bounds bounds
        {
            get
            {
                Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = LocalCenter + Vector3.Scale(LocalSize / 2f, new Vector3((i & 1) == 0 ? -1f : 1f, (i & 2) == 0 ? -1f : 1f, (i & 4) == 0 ? -1f : 1f));
                    Vector3 p = transform.ToWorld(corner);
                    min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                    max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
                }
                return new Bounds((min + max) / 2f, max - min);
            }
        }

        // Slab test in the object's space (the ray's parameter is the same in both spaces); a ray starting
        // inside the box does not hit it, as in the engine.
        internal virtual bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = default(RaycastHit);
            Vector3 o = transform.ToLocal(ray.origin), d = transform.ToLocal(ray.origin + ray.direction) - o;
            Vector3 max = LocalCenter + LocalSize / 2f, min = LocalCenter - LocalSize / 2f;
            float near = 0f, far = maxDistance;
            for (int axis = 0; axis < 3; axis++)
            {
                if (Math.Abs(d[axis]) < 1e-8f)
                {
                    if (o[axis] < min[axis] || o[axis] > max[axis])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (min[axis] - o[axis]) / d[axis], t2 = (max[axis] - o[axis]) / d[axis];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far)
                {
                    return false;
                }
            }
            if (near <= 0f)
            {
                return false;
            }
            hit = new RaycastHit { collider = this, point = ray.GetPoint(near), distance = near };
            return true;
        }
    }

    // A box: by default a unit cube at the object's origin (sized by the object's scale).
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;

        public Vector3 size = Vector3.one;

        internal override Vector3 LocalSize => size;

        internal override Vector3 LocalCenter => center;
    }

    // The engine's default capsule (height 2, radius 0.5, at the object's origin), hit as the upright box around it.
    public class CapsuleCollider : Collider
    {
        internal override Vector3 LocalSize => new Vector3(1f, 2f, 1f);
    }

    // The character's capsule, as the default capsule.
    public class CharacterController : Collider
    {
        public bool isGrounded { get; private set; }

        internal override Vector3 LocalSize => new Vector3(1f, 2f, 1f);

        // Moves by the motion; a downward move stops on the first collider under the capsule's foot,
        // which makes it grounded. Sideways moves are not blocked.
        public void Move(Vector3 motion)
        {
            isGrounded = false;
            Vector3 foot = transform.ToWorld(new Vector3(0f, -1f, 0f));
            transform.position += new Vector3(motion.x, motion.y < 0f ? 0f : motion.y, motion.z);
            if (motion.y < 0f)
            {
                const float skin = 0.05f;
                Vector3 from = foot + new Vector3(motion.x, skin, motion.z);
                if (Physics.Raycast(new Ray(from, Vector3.down), out RaycastHit hit, skin - motion.y, this))
                {
                    isGrounded = true;
                    transform.position += new Vector3(0f, hit.point.y - foot.y, 0f);
                }
                else
                {
                    transform.position += new Vector3(0f, motion.y, 0f);
                }
            }
        }
    }

    // The terrain's ground: flat at the object's height, over the area of the object's Terrain if it has one.
    public class TerrainCollider : Collider
    {
        internal override bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = default(RaycastHit);
            float y = transform.position.y, t = Math.Abs(ray.direction.y) < 1e-8f ? -1f : (y - ray.origin.y) / ray.direction.y;
            if (t < 0f || t > maxDistance)
            {
                return false;
            }
            Vector3 p = ray.GetPoint(t);
            TerrainData data = GetComponent<Terrain>()?.terrainData;
            if (data != null)
            {
                Vector3 local = p - transform.position;
                if (local.x < 0f || local.z < 0f || local.x > data.size.x || local.z > data.size.z)
                {
                    return false;
                }
            }
            hit = new RaycastHit { collider = this, point = p, distance = t };
            return true;
        }
    }
}
