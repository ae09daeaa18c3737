// Stand-in for the Unity engine (UnityEngine.dll): scenes. A scene is built by a builder that the host
// registered under its name. LoadScene takes effect at the next frame, as in Unity: a single load destroys every
// object not kept by DontDestroyOnLoad, then builds; an additive load only builds. UnloadSceneAsync destroys the
// scene's objects at the end of the frame and returns an AsyncOperation that a coroutine can yield.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal string m_name;
        public string name => m_name;
        public bool IsValid() => m_name != null;
        public bool isLoaded => m_name != null && SceneManager.s_loaded.Contains(m_name);
        public static bool operator ==(Scene a, Scene b) => a.m_name == b.m_name;
        public static bool operator !=(Scene a, Scene b) => a.m_name != b.m_name;
        public override bool Equals(object o) => o is Scene s && s == this;
        public override int GetHashCode() => m_name?.GetHashCode() ?? 0;
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> s_builders = new Dictionary<string, Action>();
        static readonly List<(string name, LoadSceneMode mode)> s_pending = new List<(string, LoadSceneMode)>();
        internal static readonly List<string> s_loaded = new List<string>();
        static string s_active, s_building;
        internal static Scene DontDestroyScene => new Scene { m_name = "DontDestroyOnLoad" };
        internal static Scene SceneForNewObject => new Scene { m_name = s_building ?? s_active };

        public static int sceneCount => s_loaded.Count;
        public static Scene GetActiveScene() => new Scene { m_name = s_active };
        public static Scene GetSceneByName(string name) => s_loaded.Contains(name) ? new Scene { m_name = name } : default;

        /// <summary>Host: registers the builder of a scene (it creates the scene's objects).</summary>
        public static void Register(string name, Action build) => s_builders[name] = build;
        /// <summary>Host/tests: the names of the loaded scenes, in load order.</summary>
        public static IReadOnlyList<string> Loaded => s_loaded;

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (!s_builders.ContainsKey(sceneName)) { Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings"); return; }
            s_pending.Add((sceneName, mode));
        }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            LoadScene(sceneName, mode);
            return new AsyncOperation { isDone = true };
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            if (!s_loaded.Contains(sceneName)) { op.isDone = true; return op; }
            var unloader = new GameObject("(scene unloader)");
            unloader.m_scene = DontDestroyScene;
            unloader.AddComponent<SceneUnloader>().Set(sceneName, op);
            return op;
        }
        public static AsyncOperation UnloadSceneAsync(Scene scene) => UnloadSceneAsync(scene.name);

        internal static void Unload(string name)
        {
            Engine.DestroyWhere(go => go.m_scene.m_name == name);
            s_loaded.Remove(name);
        }

        internal static void ProcessLoads()
        {
            while (s_pending.Count > 0)
            {
                var (name, mode) = s_pending[0];
                s_pending.RemoveAt(0);
                if (mode == LoadSceneMode.Single)
                {
                    Engine.DestroyWhere(go => go.m_scene.m_name != DontDestroyScene.m_name);
                    s_loaded.Clear();
                    s_active = name;
                    Time.LevelLoaded();
                }
                s_loaded.Add(name);
                s_building = name;
                try { Engine.Deferred(s_builders[name]); }
                finally { s_building = null; }
            }
        }

        internal static void Reset() { s_pending.Clear(); s_loaded.Clear(); s_active = null; s_building = null; }
    }

    /// <summary>Destroys a scene's objects at the end of the frame in which the unload was asked for.</summary>
    internal sealed class SceneUnloader : MonoBehaviour
    {
        string m_scene;
        AsyncOperation m_op;
        internal void Set(string scene, AsyncOperation op) { m_scene = scene; m_op = op; }
        void LateUpdate()
        {
            SceneManager.Unload(m_scene);
            m_op.isDone = true;
            Destroy(gameObject);
        }
    }
}
