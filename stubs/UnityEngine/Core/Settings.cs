// Stand-in for Unity's project settings storage (plain engine stand-in): reads the plain files under ProjectSettings/.
using System;
using System.IO;
namespace UnityEngine
{
    internal static class Settings
    {
        internal static string[] Lines(string file)
        {
            foreach (var start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
                for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    var p = Path.Combine(d.FullName, "ProjectSettings", file);
                    if (File.Exists(p)) return File.ReadAllLines(p);
                }
            return Array.Empty<string>();
        }
    }
}
