// Stand-in for UnityEngine's Physics2D and RaycastHit2D (plain engine stand-in): the fixed step, contact messages and axis-aligned queries.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
namespace UnityEngine
{
    public struct RaycastHit2D
    {
        /// <summary>
        /// Only the collider is filled in by this stub; Unity's RaycastHit2D also reports point,
        /// normal, distance and fraction.
        /// </summary>
        public Collider2D collider { get; internal set; }
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

        internal sealed class Entry
        {
            public Collider2D Col; public Rigidbody2D Body; public PlatformEffector2D Effector; public Vector2 Min, Max;
        }

        sealed class Contact
        {
            public Entry A, B; public bool Trigger;
        }

        static Dictionary<long, Contact> _contacts = new Dictionary<long, Contact>();

        [ModuleInitializer]
        internal static void Init()
        {
            EngineLoop.PhysicsStep += Step;
            EngineLoop.Resetting += () => { _contacts.Clear(); gravity = new Vector2(0f, -9.81f); };
        }

        static List<Collider2D> Live()
        {
            var l = new List<Collider2D>();
            foreach (var c in Object.FindObjectsOfType<Collider2D>()) // active objects only
                if (c.enabled) l.Add(c);
            return l;
        }

        static void Step(float dt)
        {
            var cols = new List<Entry>();
            foreach (var c in Live())
            {
                var e = c.GetComponent<PlatformEffector2D>();
                cols.Add(new Entry { Col = c, Body = c.GetComponentInParent<Rigidbody2D>(), Effector = e != null && e.enabled ? e : null });
            }
            foreach (var rb in Object.FindObjectsOfType<Rigidbody2D>()) rb.Step(dt, cols);
            foreach (var e in cols) e.Col.Aabb(out e.Min, out e.Max);
            Track(cols);
            Physics.Step(dt);
        }

        static void Track(List<Entry> cols)
        {
            var now = new Dictionary<long, Contact>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Entry a = cols[i], b = cols[j];
                    if (a.Body == null && b.Body == null || a.Body == b.Body) continue;
                    bool trig = a.Col.isTrigger || b.Col.isTrigger;
                    if (!trig && !(a.Body != null && a.Body.Dynamic || b.Body != null && b.Body.Dynamic)) continue;
                    if (!Touching(a, b, trig)) continue;
                    int ia = a.Col.GetInstanceID(), ib = b.Col.GetInstanceID();
                    long key = ia < ib ? ((long)ia << 32) ^ (uint)ib : ((long)ib << 32) ^ (uint)ia;
                    now[key] = new Contact { A = a, B = b, Trigger = trig };
                }
            var old = _contacts;
            _contacts = now;
            foreach (var kv in new List<KeyValuePair<long, Contact>>(now))
                if (_contacts.ContainsKey(kv.Key)) Send(kv.Value, old.ContainsKey(kv.Key) ? "Stay" : "Enter");
            foreach (var kv in old) if (!now.ContainsKey(kv.Key)) Send(kv.Value, "Exit");
        }

        // A collider that is disabled, deactivated or destroyed ends its contacts at once.
        internal static void Drop(Collider2D c)
        {
            foreach (var kv in new List<KeyValuePair<long, Contact>>(_contacts))
                if ((ReferenceEquals(kv.Value.A.Col, c) || ReferenceEquals(kv.Value.B.Col, c)) && _contacts.Remove(kv.Key)) Send(kv.Value, "Exit");
        }

        internal static bool InContact(Collider2D c, int mask)
        {
            foreach (var k in _contacts.Values)
                if (ReferenceEquals(k.A.Col, c) && InMask(k.B.Col, mask) || ReferenceEquals(k.B.Col, c) && InMask(k.A.Col, mask)) return true;
            return false;
        }

        /// <summary>
        /// Contact is judged on axis-aligned bounds, with 0.01 of slack for solid pairs, so round
        /// or rotated colliders touch where their boxes do; Unity tests the real shapes.
        /// </summary>
        static bool Touching(Entry a, Entry b, bool trig)
        {
            const float C = 0.01f;
            Vector2 a0 = a.Min, a1 = a.Max, b0 = b.Min, b1 = b.Max;
            float ox = Mathf.Min(a1.x, b1.x) - Mathf.Max(a0.x, b0.x), oy = Mathf.Min(a1.y, b1.y) - Mathf.Max(a0.y, b0.y);
            if (trig) return ox > 0 && oy > 0;
            if (ox < -C || oy < -C) return false;
            // An effector lets a contact through only from a collider in its mask whose bottom is
            // no more than 0.01 below the effector's top; Unity's PlatformEffector2D follows its
            // surface arc instead.
            if (a.Effector != null && ((a.Effector.colliderMask & (1 << b.Col.gameObject.layer)) == 0 || b0.y < a1.y - C)) return false;
            if (b.Effector != null && ((b.Effector.colliderMask & (1 << a.Col.gameObject.layer)) == 0 || a0.y < b1.y - C)) return false;
            return true;
        }

        static void Send(Contact c, string phase)
        {
            string name = (c.Trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            Deliver(c.A, c.B, name, c.Trigger);
            Deliver(c.B, c.A, name, c.Trigger);
        }

        static void Deliver(Entry self, Entry other, string name, bool trig)
        {
            if (self.Col == null) return;
            object arg = trig ? other.Col : new Collision2D(other.Col, other.Body);
            var go = self.Col.gameObject;
            if (go.activeInHierarchy) go.SendMessage(name, arg, SendMessageOptions.DontRequireReceiver);
            if (self.Body != null && self.Body.gameObject != go && self.Body.gameObject.activeInHierarchy)
                self.Body.gameObject.SendMessage(name, arg, SendMessageOptions.DontRequireReceiver);
        }

        static bool InMask(Collider2D c, int mask) => (mask & (1 << c.gameObject.layer)) != 0;

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            foreach (var c in Live()) if (InMask(c, layerMask) && InCircle(c, point, radius)) return c;
            return null;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            var l = new List<Collider2D>();
            foreach (var c in Live()) if (InMask(c, layerMask) && InCircle(c, point, radius)) l.Add(c);
            return l.ToArray();
        }

        static bool InCircle(Collider2D c, Vector2 p, float r)
        {
            // The circle is tested against the collider's bounding box, so it can report a circle
            // collider near the box corners where Unity, which uses the real shape, would not.
            c.Aabb(out var a, out var b);
            var d = p - Vector2.Max(a, Vector2.Min(b, p));
            return d.sqrMagnitude <= r * r;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
            => Cast(origin, Vector2.zero, direction.normalized, distance, layerMask);

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
            => Cast(start, Vector2.zero, (end - start).normalized, (end - start).magnitude, layerMask);

        // angle is ignored: boxes stay axis-aligned.
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
            => Cast(origin, size / 2, direction.normalized, distance, layerMask);

        // A cast starting inside a collider hits it at distance 0 (queriesStartInColliders is true).
        static RaycastHit2D Cast(Vector2 o, Vector2 half, Vector2 d, float distance, int mask)
        {
            var hit = new RaycastHit2D();
            float best = float.PositiveInfinity;
            foreach (var c in Live())
            {
                if (!InMask(c, mask)) continue;
                // Casts also run against bounding boxes rather than the collider shapes that Unity
                // uses.
                c.Aabb(out var a, out var b);
                float t0 = 0, t1 = distance;
                if (Slab(o.x, d.x, a.x - half.x, b.x + half.x, ref t0, ref t1) && Slab(o.y, d.y, a.y - half.y, b.y + half.y, ref t0, ref t1) && t0 < best)
                {
                    best = t0; hit.collider = c;
                }
            }
            return hit;
        }

        internal static bool Slab(float o, float d, float min, float max, ref float t0, ref float t1)
        {
            if (System.Math.Abs(d) < 1e-9f) return o >= min && o <= max;
            float ta = (min - o) / d, tb = (max - o) / d;
            if (ta > tb) (ta, tb) = (tb, ta);
            t0 = Mathf.Max(t0, ta); t1 = Mathf.Min(t1, tb);
            return t0 <= t1;
        }
    }
}
