/*
 * Zone shaped by this object's mesh: Awake hides its renderer so the mesh serves only as an area,
 * and random points come from a triangle picked with equal odds and sampled with
 * Triangle.GetRandomPoint.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.World.ZoneSystem.ZoneApi
{
    public class TriangulateZoneApi : ZoneApi
    {
        public override Vector3 GetRandomPointVector3()
        {
            var meshFilter = GetComponent<MeshFilter>();
            if (meshFilter != null)
            {
                var mesh = meshFilter.sharedMesh;

                if (mesh != null)
                {
                    var amountOfTriangles = mesh.triangles.Length / 3;
                    var randomTriangle = UnityEngine.Random.Range(0, amountOfTriangles);

                    var triangle = new Triangle
                    {
                        VertexA = mesh.vertices[mesh.triangles[randomTriangle * 3]],
                        VertexB = mesh.vertices[mesh.triangles[randomTriangle * 3 + 1]],
                        VertexC = mesh.vertices[mesh.triangles[randomTriangle * 3 + 2]]
                    };
                    // GetRandomPoint lerps along two edges and then between them, which weights
                    // points toward VertexA; the result is moved from mesh-local to world space,
                    // with no terrain snapping.
                    return transform.TransformPoint(triangle.GetRandomPoint());
                }
                return Vector3.zero;
            }
            return Vector3.zero;
        }
        protected override void OnAwake()
        {
            var render = GetComponent<MeshRenderer>();
            if (render != null)
            {
                if (render.enabled)
                {
                    render.enabled = false;
                }
            }
        }
    }
}
