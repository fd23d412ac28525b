// Stand-in for Unity's UnityEngine.Material and Shader (engine stand-in; not Unity's code): a material
// keeps its shader, color and float properties.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, float> _floats;

        public Material(Shader shader)
        {
            this.shader = shader;
            _floats = new Dictionary<string, float>();
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            color = source.color;
            _floats = new Dictionary<string, float>(source._floats);
        }

        public Shader shader { get; set; }

        public Color color { get; set; } = Color.white;

        public void SetFloat(string name, float value)
        {
            _floats[name] = value;
        }
    }

    public class Shader : Object
    {
        // Shaders are not compiled here: any name gives a shader of that name.
        public static Shader Find(string name) => new Shader { name = name };
    }
}
