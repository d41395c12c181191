// Stand-in for the engine's scene loading (UnityEngine.SceneManagement): scenes are builders the host registers by name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static readonly List<Func<string, Action>> resolvers = new List<Func<string, Action>>();
        private static string activeScene = "";
        internal static string pending;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        // Host side: a builder creates the scene's objects; a resolver returns a builder for a name, or null.
        public static void Register(string name, Action build) => builders[name] = build;
        public static void Register(Func<string, Action> resolver) => resolvers.Add(resolver);

        public static Scene GetActiveScene() => new Scene { name = activeScene };

        // Deferred to the end of the current frame; outside a frame it loads at once.
        public static void LoadScene(string sceneName)
        {
            if (EngineHost.inFrame)
                pending = sceneName;
            else
                Load(sceneName);
        }

        internal static void Load(string sceneName)
        {
            Action build = builders.TryGetValue(sceneName, out Action found) ? found : resolvers.Select(r => r(sceneName)).FirstOrDefault(b => b != null);
            if (build == null)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: no builder is registered for it");
                return;
            }
            foreach (GameObject go in EngineHost.AllObjects.Where(o => o.transform.parent == null && !o.kept))
                Object.Destroy(go);
            activeScene = sceneName;
            EngineHost.BuildScene(build);
            EngineHost.Guard(() => sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single));
        }

        internal static void Reset()
        {
            pending = null;
            activeScene = "";
            sceneLoaded = null;
        }
    }
}
