// Stand-in for Unity's UnityEngine.Renderer, MeshRenderer, LineRenderer, MeshFilter and Mesh
// (engine stand-in; not Unity's code). Nothing is drawn; the values set are kept.
namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material _material;
        private bool _instanced;

        public bool enabled { get; set; } = true;

        // Placeholder art: a renderer starts with a blank material.
        public Material sharedMaterial
        {
            get => _material ?? (_material = new Material((Shader)null));
            set
            {
                _material = value;
                _instanced = false;
            }
        }

        // This renderer's own copy of the shared material, made on first use.
        public Material material
        {
            get
            {
                if (!_instanced)
                {
                    _material = new Material(sharedMaterial);
                    _instanced = true;
                }
                return _material;
            }
            set => sharedMaterial = value;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        // Nothing is drawn here.
        public void SetColors(Color start, Color end)
        {
        }

        public void SetWidth(float start, float end)
        {
        }

        public void SetPosition(int index, Vector3 position)
        {
        }
    }

    public class MeshFilter : Component
    {
        // Placeholder art: a blank mesh; the object's own copy and the shared asset are the same.
        public Mesh sharedMesh { get; } = new Mesh();

        public Mesh mesh => sharedMesh;
    }

    // A blank mesh: no vertices, so empty bounds, unless the scene gives it some (a zone's area): then the
    // box around them.
    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];

        public int[] triangles { get; set; } = new int[0];

        public Bounds bounds
        {
            get
            {
                if (vertices.Length == 0)
                {
                    return default(Bounds);
                }
                Vector3 min = vertices[0], max = vertices[0];
                foreach (Vector3 v in vertices)
                {
                    min = new Vector3(System.Math.Min(min.x, v.x), System.Math.Min(min.y, v.y), System.Math.Min(min.z, v.z));
                    max = new Vector3(System.Math.Max(max.x, v.x), System.Math.Max(max.y, v.y), System.Math.Max(max.z, v.z));
                }
                return new Bounds((min + max) / 2f, max - min);
            }
        }
    }
}
