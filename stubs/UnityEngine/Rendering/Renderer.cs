// Stand-in for Unity's UnityEngine.Renderer, MeshRenderer, LineRenderer, MeshFilter and Mesh
// (engine stand-in; not Unity's code). Nothing is drawn; the values set are kept.
using System;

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
        // One mesh here: the object's own copy and the shared asset are the same.
        public Mesh sharedMesh { get; set; }

        public Mesh mesh => sharedMesh;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];

        public int[] triangles { get; set; } = new int[0];

        // The box around the vertices.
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
                    min = new Vector3(Math.Min(min.x, v.x), Math.Min(min.y, v.y), Math.Min(min.z, v.z));
                    max = new Vector3(Math.Max(max.x, v.x), Math.Max(max.y, v.y), Math.Max(max.z, v.z));
                }
                return new Bounds((min + max) / 2f, max - min);
            }
        }
    }
}
