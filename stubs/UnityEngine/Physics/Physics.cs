// Stand-in for UnityEngine's 3-D physics (Physics, Rigidbody, Collider, BoxCollider, CharacterController, RaycastHit) (plain engine stand-in): free motion, box raycasts, trigger entry.
using System.Collections.Generic;
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
    }

    public sealed class Rigidbody : Component
    {
        public bool useGravity { get; set; } = true;
        Vector3 _velocity, _force;

        public void AddForce(Vector3 force) => _force += force;

        // Mass 1, no collision response: the body moves freely.
        internal void Step(float dt)
        {
            _velocity += ((useGravity ? Physics.gravity : Vector3.zero) + _force) * dt;
            _force = Vector3.zero;
            transform.position += _velocity * dt;
        }
    }

    public abstract class Collider : Component
    {
        public bool isTrigger { get; set; }
        internal abstract Vector3 Size { get; }

        internal void Aabb(out Vector3 min, out Vector3 max)
        {
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue); max = -min;
            var h = Size / 2;
            for (int i = 0; i < 8; i++)
            {
                var w = transform.TransformPoint(new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z));
                min = Vector3.Min(min, w); max = Vector3.Max(max, w);
            }
        }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        internal override Vector3 Size => size;
    }

    // Shape: Unity's default capsule (height 2, radius 0.5) taken as its box.
    public sealed class CharacterController : Collider
    {
        internal override Vector3 Size => new Vector3(1f, 2f, 1f);
        /// <summary>
        /// The full motion is added with no collision or sliding, and nothing is returned; Unity's
        /// Move stops and slides against colliders and returns CollisionFlags.
        /// </summary>
        public void Move(Vector3 motion) => transform.position += motion;
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        static HashSet<long> _inside = new HashSet<long>();

        static List<Collider> Live() => new List<Collider>(Object.FindObjectsOfType<Collider>());

        // A ray starting inside a collider does not hit it, as in Unity.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            var d = direction.normalized;
            float best = float.PositiveInfinity;
            foreach (var c in Live())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                c.Aabb(out var a, out var b);
                float t0 = float.NegativeInfinity, t1 = maxDistance;
                if (!Physics2D.Slab(origin.x, d.x, a.x, b.x, ref t0, ref t1) || !Physics2D.Slab(origin.y, d.y, a.y, b.y, ref t0, ref t1)
                    || !Physics2D.Slab(origin.z, d.z, a.z, b.z, ref t0, ref t1) || t0 < 0 || t0 >= best) continue;
                best = t0;
                var p = origin + d * t0;
                const float e = 1e-4f;
                var n = System.Math.Abs(p.x - a.x) < e ? Vector3.left : System.Math.Abs(p.x - b.x) < e ? Vector3.right
                    : System.Math.Abs(p.y - a.y) < e ? Vector3.down : System.Math.Abs(p.y - b.y) < e ? Vector3.up
                    : System.Math.Abs(p.z - a.z) < e ? Vector3.back : Vector3.forward;
                hitInfo = new RaycastHit { point = p, normal = n };
            }
            return best < float.PositiveInfinity;
        }

        internal static void Step(float dt)
        {
            foreach (var rb in Object.FindObjectsOfType<Rigidbody>()) rb.Step(dt);
            var cols = Live();
            var now = new HashSet<long>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    // Layers play no part in trigger detection here, whereas Unity skips pairs
                    // that its layer collision matrix disables.
                    if (!(a.isTrigger || b.isTrigger) || !(Moving(a) || Moving(b))) continue;
                    a.Aabb(out var a0, out var a1); b.Aabb(out var b0, out var b1);
                    if (a1.x <= b0.x || b1.x <= a0.x || a1.y <= b0.y || b1.y <= a0.y || a1.z <= b0.z || b1.z <= a0.z) continue;
                    int ia = a.GetInstanceID(), ib = b.GetInstanceID();
                    long key = ia < ib ? ((long)ia << 32) ^ (uint)ib : ((long)ib << 32) ^ (uint)ia;
                    now.Add(key);
                    // Only the first step of an overlap sends a message; Unity also sends
                    // OnTriggerStay while a pair overlaps and OnTriggerExit when it parts, which
                    // this stub never does.
                    if (_inside.Contains(key)) continue;
                    a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
                    b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
                }
            _inside = now;
        }

        static bool Moving(Collider c) => c is CharacterController || c.GetComponentInParent<Rigidbody>() != null;

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Init() => EngineLoop.Resetting += () => { _inside.Clear(); gravity = new Vector3(0f, -9.81f, 0f); };
    }
}
