// Stand-in for UnityEngine's Application, AsyncOperation and Resources (plain engine stand-in).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
namespace UnityEngine
{
    public static class Application
    {
        static string dataPath;
        // Settable in the stand-in (a host points saves at its own folder); default a temp folder.
        public static string persistentDataPath
        {
            get => dataPath ??= Path.Combine(Path.GetTempPath(), "unity-standin-" + Environment.ProcessId);
            set { dataPath = value; PlayerPrefs.Unload(); }
        }
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static bool isPlaying => true;
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        // Stand-in only: make an asset loadable under a Resources path.
        public static void Register(string path, Object asset) => assets[path] = asset;
        public static Object Load(string path) => assets.TryGetValue(path, out var a) && a ? a : null;
        public static T[] FindObjectsOfTypeAll<T>() where T : Object => FindObjectsOfTypeAll(typeof(T)).Cast<T>().ToArray();
        public static Object[] FindObjectsOfTypeAll(Type type) =>
            Engine.FindObjects(type, true, true).Concat(assets.Values.Where(a => a && type.IsInstanceOfType(a) && !(a is GameObject))).Distinct().ToArray();
        internal static void Reset() => assets.Clear();
    }
}
