// Stand-in for Unity's UnityEngine.Material and Shader (engine stand-in; not Unity's code): nothing is
// drawn, a material keeps only its color.
namespace UnityEngine
{
    public class Material : Object
    {
        public Material(Shader shader)
        {
        }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
        }

        public Color color { get; set; } = Color.white;

        public void SetFloat(string name, float value)
        {
        }
    }

    public class Shader : Object
    {
        // Shaders are not compiled here: any name gives a shader of that name.
        public static Shader Find(string name) => new Shader { name = name };
    }
}
