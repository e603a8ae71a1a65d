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
        // As Unity lists each size once for every refresh rate the monitor offers, this monitor's largest size comes twice.
        static readonly Resolution[] all = Array.ConvertAll(new[] { (800, 600, 60), (1024, 768, 60), (1280, 720, 60), (1366, 768, 60), (1600, 900, 60), (1920, 1080, 60), (1920, 1080, 144) },
            r => new Resolution { width = r.Item1, height = r.Item2, refreshRate = r.Item3 });
        static Resolution current = all[all.Length - 1];
        public static Resolution[] resolutions => (Resolution[])all.Clone();
        public static Resolution currentResolution => current;
        /// <summary>
        /// Starts at 1920 by 1080, unlike Unity's real window size.
        /// </summary>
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
        /// <summary>
        /// Always these six names here; Unity returns the levels set up in the project's quality
        /// settings.
        /// </summary>
        public static string[] names => new[] { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) => level = Math.Clamp(index, 0, names.Length - 1);
    }
}
