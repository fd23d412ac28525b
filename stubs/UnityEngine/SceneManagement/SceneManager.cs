// Stand-in for Unity's UnityEngine.SceneManagement.SceneManager, Scene and LoadSceneMode (engine
// stand-in; not Unity's code). Scenes have no content here: loading one drops the objects of the old
// scene (roots kept by DontDestroyOnLoad stay, with their children), makes it
// active and raises sceneLoaded, where the host adds the scene's objects, then sends OnLevelWasLoaded. As in the engine, LoadScene
// happens at the start of the next frame; LoadSceneAsync reports progress then completes one frame later.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static readonly List<(string Name, LoadSceneMode Mode, AsyncOperation Operation, int Frame)> _pending = new List<(string, LoadSceneMode, AsyncOperation, int)>();
        private static Scene _active;

        static SceneManager()
        {
            EngineLoop.FrameStarting += NextFrame;
        }

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        // The scenes of the build, in build order (a scene's buildIndex is its place here; a name not in it
        // is added at the end when loaded). The first one, the loader, is active at start.
        private static readonly List<string> _buildScenes = new List<string> { "", "MainMenuSceneNew", "GameIntroScene", "FarmIsland", "HarborIsland", "LootIsland" };

        public static Scene GetActiveScene() => _active.name == null ? SceneAt(0) : _active;

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            _pending.Add((sceneName, mode, null, Time.Frame + 1));
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            AsyncOperation operation = new AsyncOperation();
            _pending.Add((sceneName, mode, operation, Time.Frame + 2));
            return operation;
        }

        private static Scene SceneAt(int index) => new Scene(_buildScenes[index], index);

        private static void NextFrame()
        {
            foreach (var load in _pending.ToArray())
            {
                if (load.Frame > Time.Frame)
                {
                    if (load.Operation != null)
                    {
                        load.Operation.progress = 0.9f;
                    }
                    continue;
                }
                _pending.Remove(load);
                if (!_buildScenes.Contains(load.Name))
                {
                    _buildScenes.Add(load.Name);
                }
                Scene scene = SceneAt(_buildScenes.IndexOf(load.Name));
                foreach (GameObject go in GameObject.Live.ToArray())
                {
                    if (go.transform.parent == null && !go.DontDestroy)
                    {
                        Object.DestroyNow(go);
                    }
                }
                _active = scene;
                if (load.Operation != null)
                {
                    load.Operation.progress = 1f;
                    load.Operation.isDone = true;
                }
                // A handler's exception is logged and the others still run; then every script hears of the load.
                foreach (Action<Scene, LoadSceneMode> handler in sceneLoaded?.GetInvocationList() ?? new Delegate[0])
                {
                    try
                    {
                        handler(scene, load.Mode);
                    }
                    catch (Exception e)
                    {
                        Debug.Exception(e);
                    }
                }
                foreach (GameObject go in GameObject.Live.ToArray())
                {
                    foreach (Component c in go.Components.ToArray())
                    {
                        if (c is MonoBehaviour mb && go.activeInHierarchy && mb.enabled)
                        {
                            mb.Call("OnLevelWasLoaded", scene.buildIndex);
                        }
                    }
                }
            }
        }

        // Back to the first scene, nothing pending, no listeners (EngineLoop.Reset).
        internal static void Reset()
        {
            _pending.Clear();
            _active = default(Scene);
            sceneLoaded = null;
        }
    }

    public struct Scene
    {
        internal Scene(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }

        public string name { get; }

        public int buildIndex { get; }
    }

    public enum LoadSceneMode
    {
        Single = 0
    }
}
