/*
 * Base component for zones: Unity's Awake and Update are forwarded to the virtual OnAwake and
 * OnUpdate hooks, the default random point is the origin, and Triangle samples points inside its
 * three vertices.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.World.ZoneSystem.ZoneApi
{
    public abstract class ZoneApi : MonoBehaviour
    {
        public virtual Vector3 GetRandomPointVector3()
        {
            return Vector3.zero;
        }

        protected virtual void OnAwake()
        { }
        protected virtual void OnUpdate()
        { }
        private void Awake()
        {
            OnAwake();
        }

        private void Update()
        {
            OnUpdate();
        }

        public struct Triangle
        {
            public Vector3 VertexA;
            public Vector3 VertexB;

            public Vector3 VertexC;

            public Vector3 GetRandomPoint()
            {
                var vectorA = VertexA + (VertexB - VertexA) * UnityEngine.Random.value;
                var vectorB = VertexA + (VertexC - VertexA) * UnityEngine.Random.value;
                // With all three random values at 0.5 the result is VertexA + 0.25(VertexB -
                // VertexA) + 0.25(VertexC - VertexA), which stays inside the triangle.
                return vectorA + (vectorB - vectorA) * UnityEngine.Random.value;
            }

            public Vector3 GetRandomPointHard()
            {
                var r = UnityEngine.Random.value;
                var s = UnityEngine.Random.value;
                // The weights 1 - sqrt(r), sqrt(r)(1 - s) and s sqrt(r) are non-negative and sum
                // to one, giving uniform points; r = 0.25 and s = 0.5 give weights 0.5, 0.25 and
                // 0.25.
                return (1 - Mathf.Sqrt(r)) * VertexA + Mathf.Sqrt(r) * (1 - s) * VertexB + s * Mathf.Sqrt(r) * VertexC;
            }
        }
    }
}
