// Stand-in for Unity's UnityEngine.Rigidbody, ForceMode and Collision (engine stand-in; not Unity's code).
// Bodies are not simulated here: the settings are kept, forces are dropped and no collision is reported.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }

        public bool useGravity { get; set; } = true;

        public float mass { get; set; } = 1f;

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
