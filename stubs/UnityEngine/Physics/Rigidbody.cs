// Stand-in for Unity's UnityEngine.Rigidbody, ForceMode and Collision (engine stand-in; not Unity's code).
// Bodies are not simulated here: settings and forces are dropped and no collision is reported.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public bool isKinematic { set { } }

        public bool useGravity { set { } }

        public float mass { set { } }

        public void AddForce(Vector3 force, ForceMode mode)
        {
        }
    }

    public enum ForceMode
    {
        Impulse = 1
    }

    public class Collision
    {
    }
}
