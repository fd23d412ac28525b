// Stand-in for Unity's UnityEngine.TextAsset (engine stand-in; not Unity's code).
namespace UnityEngine
{
    public class TextAsset : Object
    {
        internal TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }
}
