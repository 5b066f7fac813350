// Stand-in for Unity's UnityEngine.SceneManagement: engine scenes are not written, so the host registers
// a builder per scene name. Loading destroys the current scene's objects
// at the end of the frame, runs the builder with wake-up held back, then wakes the new objects in
// execution order, as a scene file is loaded.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<string> order = new List<string>();
        static Scene active;
        static string pending;
        static AsyncOperation pendingOp;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Host side: the builder that makes a scene's objects, as Unity would load them from its file.</summary>
        public static void Register(string name, Action builder)
        {
            if (!builders.ContainsKey(name)) order.Add(name);
            builders[name] = builder;
        }

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string name) => Queue(name);
        public static AsyncOperation LoadSceneAsync(string name) { Queue(name); return pendingOp = new AsyncOperation(); }

        static void Queue(string name)
        {
            if (!builders.ContainsKey(name)) throw new ArgumentException($"Scene '{name}' couldn't be loaded because it has not been added to the build settings");
            pending = name;
        }

        internal static void LoadPending()
        {
            if (pending == null) return;
            string name = pending; AsyncOperation op = pendingOp;
            pending = null; pendingOp = null;
            LoadNow(name);
            if (op != null) op.isDone = true;
        }

        /// <summary>Loads a scene at once (the host's first scene, and each queued load at the end of a frame).</summary>
        public static void LoadNow(string name)
        {
            foreach (GameObject g in Engine.roots.ToList())
                Engine.DestroyNow(g);
            active = new Scene { name = name, buildIndex = order.IndexOf(name) };
            var before = new HashSet<GameObject>(Engine.roots);
            Engine.loading = true;
            try { builders[name](); }
            finally { Engine.loading = false; }
            Engine.AwakenTree(Engine.roots.Where(g => !before.Contains(g)).ToList());
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}
