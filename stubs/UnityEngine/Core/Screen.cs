// Stand-in for UnityEngine's Screen, Resolution and QualitySettings (plain engine stand-in): values kept, nothing displayed.
using System;
namespace UnityEngine
{
    public struct Resolution
    {
        public int width, height, refreshRate;
        public override string ToString() => $"{width} x {height} @ {refreshRate}Hz";
    }

    public static class Screen
    {
        static readonly Resolution[] all = Array.ConvertAll(new[] { (800, 600), (1024, 768), (1280, 720), (1366, 768), (1600, 900), (1920, 1080) },
            r => new Resolution { width = r.Item1, height = r.Item2, refreshRate = 60 });
        static Resolution current = all[all.Length - 1];
        public static Resolution[] resolutions => (Resolution[])all.Clone();
        public static Resolution currentResolution => current;
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width; Screen.height = height; fullScreen = fullscreen;
            if (fullscreen) current = new Resolution { width = width, height = height, refreshRate = 60 };
        }
    }

    public static class QualitySettings
    {
        static int level = 5;
        public static string[] names => new[] { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) => level = Math.Clamp(index, 0, names.Length - 1);
    }
}
