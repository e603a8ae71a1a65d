// Stand-in for UnityEngine's Renderer and SpriteRenderer (plain engine stand-in): drawing state, bounds, and visibility
// in the main camera's orthographic view with OnBecameVisible/OnBecameInvisible sent after LateUpdate.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public bool isVisible => VisibleSet.Contains(this);
        /// <summary>
        /// A plain Renderer has zero-size bounds at its position here; Unity gives the bounds of
        /// what it draws.
        /// </summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        static readonly List<Renderer> Visible = new List<Renderer>();
        static readonly HashSet<Renderer> VisibleSet = new HashSet<Renderer>();

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Hook()
        {
            EngineLoop.AfterLateUpdate += UpdateVisibility;
            EngineLoop.Resetting += () => { Visible.Clear(); VisibleSet.Clear(); };
        }

        bool InView(Camera cam)
        {
            var b = bounds;
            Vector3 lo = cam.WorldToViewportPoint(b.min), hi = cam.WorldToViewportPoint(b.max);
            return hi.x >= 0f && lo.x <= 1f && hi.y >= 0f && lo.y <= 1f;
        }

        static void UpdateVisibility()
        {
            var cam = Camera.main;
            var now = new List<Renderer>();
            if (cam != null)
                foreach (var r in Object.FindObjectsOfType<Renderer>())
                    if (r.enabled && r.InView(cam)) now.Add(r);
            var seen = new HashSet<Renderer>(now);
            foreach (var r in Visible.ToArray())
            {
                if (seen.Contains(r)) continue;
                Visible.Remove(r);
                VisibleSet.Remove(r);
                if (r != null) r.gameObject.SendMessage("OnBecameInvisible", null, SendMessageOptions.DontRequireReceiver);
            }
            foreach (var r in now)
            {
                if (!VisibleSet.Add(r)) continue;
                Visible.Add(r);
                r.gameObject.SendMessage("OnBecameVisible", null, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;

        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                var s = transform.lossyScale;
                var sb = sprite.bounds;
                var scale = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
                // Rotation is not applied here, whereas Unity's bounds are the axis-aligned box
                // around the rotated sprite.
                return new Bounds(transform.position + Vector3.Scale(sb.center, s), Vector3.Scale(sb.size, scale));
            }
        }
    }
}
