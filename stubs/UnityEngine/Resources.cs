// Stand-in for Unity's UnityEngine.Resources (engine stand-in; not Unity's code).
// Text assets are read from Assets/Resources/<path>.json (or .txt) beside the build output; a prefab path
// gives a placeholder prefab outside the scene, written as data or named after the path's last segment
// and carrying the components that segment names (see Prefabs); a sound path gives a blank clip of that name.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> Loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            string key = typeof(T).Name + ":" + path;
            if (!Loaded.TryGetValue(key, out Object asset))
            {
                string name = path.Substring(path.LastIndexOf('/') + 1);
                if (typeof(T) == typeof(TextAsset))
                {
                    string file = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", path);
                    file = File.Exists(file + ".json") ? file + ".json" : File.Exists(file + ".txt") ? file + ".txt" : null;
                    asset = file == null ? null : new TextAsset(File.ReadAllText(file)) { name = name };
                }
                else if (typeof(T) == typeof(GameObject))
                {
                    asset = Prefabs.Build(path);
                }
                else if (typeof(T) == typeof(AudioClip))
                {
                    asset = new AudioClip { name = name };
                }
                if (asset != null)
                {
                    Loaded[key] = asset;
                }
            }
            return asset as T;
        }
    }
}
