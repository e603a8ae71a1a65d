// Stand-in for UnityEngine's 2-D colliders, PlatformEffector2D and Collision2D (plain engine stand-in): axis-aligned shapes.
using System.Collections.Generic;
namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }

        public Bounds bounds
        {
            get { Aabb(out var a, out var b); return new Bounds(new Vector3((a.x + b.x) / 2, (a.y + b.y) / 2, transform.position.z), new Vector3(b.x - a.x, b.y - a.y, 0)); }
        }

        // Touching as of the last physics step, as in Unity.
        public bool IsTouchingLayers(int layerMask = -1) => Physics2D.InContact(this, layerMask);

        protected abstract IEnumerable<Vector2> LocalPoints();
        internal override void EngineDisable() => Physics2D.Drop(this);

        /// <summary>
        /// Every 2-D collider reduces to the axis-aligned box around its transformed points; unlike
        /// Unity, no exact rotated or polygon outline is kept.
        /// </summary>
        internal void Aabb(out Vector2 min, out Vector2 max)
        {
            min = new Vector2(float.MaxValue, float.MaxValue); max = -min;
            foreach (var p in LocalPoints())
            {
                Vector2 w = transform.TransformPoint(p);
                min = Vector2.Min(min, w); max = Vector2.Max(max, w);
            }
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        protected override IEnumerable<Vector2> LocalPoints()
        {
            float x = size.x / 2, y = size.y / 2;
            return new[] { new Vector2(-x, -y), new Vector2(x, -y), new Vector2(-x, y), new Vector2(x, y) };
        }
    }

    public sealed class PolygonCollider2D : Collider2D
    {
        // Without a path (Unity would trace the sprite) the shape is a 1x1 square.
        static readonly Vector2[] Square = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(-0.5f, 0.5f), new Vector2(0.5f, 0.5f) };
        Vector2[][] _paths = new Vector2[0][];

        public void SetPath(int index, Vector2[] points)
        {
            var p = new Vector2[System.Math.Max(_paths.Length, index + 1)][];
            _paths.CopyTo(p, 0);
            p[index] = (Vector2[])points.Clone();
            _paths = p;
        }

        protected override IEnumerable<Vector2> LocalPoints()
        {
            bool any = false;
            foreach (var path in _paths)
                if (path != null) foreach (var v in path) { any = true; yield return v; }
            if (!any) foreach (var v in Square) yield return v;
        }
    }

    public sealed class PlatformEffector2D : Behaviour
    {
        public int colliderMask { get; set; } = -1;
    }

    public sealed class Collision2D
    {
        readonly Rigidbody2D _body;
        internal Collision2D(Collider2D other, Rigidbody2D body) { collider = other; _body = body; }
        public Collider2D collider { get; }
        public GameObject gameObject => _body != null ? _body.gameObject : collider.gameObject;
    }
}
