// Stand-in for UnityEngine.SceneManagement (plain engine stand-in): build list from ProjectSettings/scenes.txt, loads replace live objects.
using System;
using System.Collections.Generic;
using System.Linq;
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal int index;
        public string name => index >= 0 && index < SceneManager.Names.Count ? SceneManager.Names[index] : null;
        public override bool Equals(object o) => o is Scene s && s.index == index;
        public override int GetHashCode() => index;
    }

    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public static class SceneManager
    {
        static List<string> names;
        static int active;
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<(int index, AsyncOperation op)> pending = new List<(int, AsyncOperation)>();
        internal static List<string> Names => names ??= Settings.Lines("scenes.txt").Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")).ToList();

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static int sceneCountInBuildSettings => Names.Count;
        public static Scene GetActiveScene() => new Scene { index = active };

        // Stand-in only: what to build when the scene of that name loads (scenes are not stored).
        public static void RegisterSceneBuilder(string name, Action build) => builders[name] = build;

        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName);
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var i = Names.IndexOf(sceneName);
            if (i < 0) { Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded."); return null; }
            return LoadSceneAsync(i);
        }
        /// <summary>
        /// Every load replaces the scene, and no overload takes a LoadSceneMode, so Unity's
        /// additive loading is not available.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= Names.Count) { Debug.LogError($"Cannot load scene: Invalid scene index {sceneBuildIndex}."); return null; }
            var op = new AsyncOperation();
            pending.Add((sceneBuildIndex, op));
            return op;
        }

        // Requested loads happen at the start of the next frame (Unity finishes them before that frame's Start/Update).
        internal static void ProcessPending()
        {
            foreach (var p in pending.ToArray())
            {
                pending.Remove(p);
                Load(p.index);
                p.op.progress = 1; p.op.isDone = true;
            }
        }

        static void Load(int index)
        {
            foreach (var go in Engine.all.ToArray())
                if (!go.destroyed && go.tr.parentTr == null && !go.prefab && !go.dontDestroy) Engine.DestroyNow(go);
            active = index;
            Time.LevelLoaded();
            if (builders.TryGetValue(Names[index], out var build)) build();
            sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
        }

        internal static void Reset() { active = 0; pending.Clear(); names = null; builders.Clear(); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneUtility
    {
        /// <summary>
        /// The path is always built as Assets/Scenes/&lt;name&gt;.unity; Unity returns the path
        /// listed in the build settings, whatever folder it is in.
        /// </summary>
        public static string GetScenePathByBuildIndex(int buildIndex) =>
            buildIndex >= 0 && buildIndex < SceneManager.Names.Count ? $"Assets/Scenes/{SceneManager.Names[buildIndex]}.unity" : "";
    }
}
