// Stand-in for UnityEngine's LayerMask (plain engine stand-in): Unity's built-in layers plus ProjectSettings/layers.txt.
using System;
using System.Collections.Generic;
namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        int mask;
        static string[] layers;
        static string[] Layers
        {
            get
            {
                if (layers != null) return layers;
                var l = new string[32];
                l[0] = "Default"; l[1] = "TransparentFX"; l[2] = "Ignore Raycast"; l[4] = "Water"; l[5] = "UI";
                foreach (var line in Settings.Lines("layers.txt"))
                {
                    var t = line.Trim();
                    var sp = t.IndexOf(' ');
                    if (sp > 0 && int.TryParse(t.Substring(0, sp), out var n) && n >= 0 && n < 32) l[n] = t.Substring(sp + 1).Trim();
                }
                return layers = l;
            }
        }
        public int value { get => mask; set => mask = value; }
        public static implicit operator int(LayerMask m) => m.mask;
        public static implicit operator LayerMask(int i) => new LayerMask { mask = i };
        /// <summary>
        /// Unity also has LayerMask.LayerToName, which this stub lacks.
        /// </summary>
        public static int NameToLayer(string layerName) => Array.IndexOf(Layers, layerName);
        public static int GetMask(params string[] layerNames)
        {
            var m = 0;
            foreach (var n in layerNames) { var i = NameToLayer(n); if (i >= 0) m |= 1 << i; }
            return m;
        }
    }
}
