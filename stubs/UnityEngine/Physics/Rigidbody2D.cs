// Stand-in for UnityEngine's Rigidbody2D and its enums (plain engine stand-in): velocity, gravity and forces moved each physics step, ground friction.
using System.Collections.Generic;
namespace UnityEngine
{
    /// <summary>
    /// Unity also has Static (2), which this stub lacks.
    /// </summary>
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1 }
    /// <summary>
    /// Only FreezeRotation and FreezeAll are named here; Unity also names FreezePositionX (1),
    /// FreezePositionY (2) and FreezePosition (3), which are the bits that Step tests.
    /// </summary>
    public enum RigidbodyConstraints2D { FreezeRotation = 4, FreezeAll = 7 }
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        /// <summary>
        /// angularVelocity is stored but never applied in Step, so the body never turns; Unity
        /// rotates the body by it.
        /// </summary>
        public float angularVelocity { get; set; }
        public float gravityScale { get; set; } = 1f;
        public float mass { get; set; } = 1f;
        public RigidbodyType2D bodyType { get; set; }
        public RigidbodyConstraints2D constraints { get; set; }
        Vector2 _force;

        public bool isKinematic
        {
            get => bodyType == RigidbodyType2D.Kinematic;
            set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic;
        }

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            if (mode == ForceMode2D.Impulse) velocity += force / mass; else _force += force;
        }

        internal bool Dynamic => bodyType == RigidbodyType2D.Dynamic;

        internal void Step(float dt, List<Physics2D.Entry> cols)
        {
            var v = velocity;
            if (Dynamic) v += (Physics2D.gravity * gravityScale + _force / mass) * dt;
            _force = Vector2.zero;
            if (((int)constraints & 1) != 0) v.x = 0;
            if (((int)constraints & 2) != 0) v.y = 0;
            velocity = v;
            var prev = position;
            if (v != Vector2.zero) position = prev + v * dt;
            if (Dynamic) Resolve(prev, cols, dt);
        }

        void Resolve(Vector2 prev, List<Physics2D.Entry> cols, float dt)
        {
            const float C = 0.01f, Eps = 1e-4f;
            bool resting = false;
            foreach (var m in cols)
            {
                if (m.Body != this || m.Col.isTrigger) continue;
                foreach (var s in cols)
                {
                    // Dynamic bodies are pushed out of static and kinematic colliders only, never
                    // out of each other; Unity also separates two dynamic bodies.
                    if (s.Col.isTrigger || s.Body == this || (s.Body != null && s.Body.Dynamic)) continue;
                    m.Col.Aabb(out var a0, out var a1);
                    s.Col.Aabb(out var b0, out var b1);
                    float ox = Mathf.Min(a1.x, b1.x) - Mathf.Max(a0.x, b0.x), oy = Mathf.Min(a1.y, b1.y) - Mathf.Max(a0.y, b0.y);
                    if (ox <= Eps || oy <= Eps) continue;
                    var back = position - prev;
                    Vector2 p0 = a0 - back, p1 = a1 - back, push = Vector2.zero;
                    if (s.Effector != null)
                    {
                        if ((s.Effector.colliderMask & (1 << m.Col.gameObject.layer)) == 0 || p0.y < b1.y - C) continue;
                        push.y = b1.y - a0.y;
                    }
                    else
                    {
                        bool sepY = p0.y >= b1.y - C || p1.y <= b0.y + C, sepX = p0.x >= b1.x - C || p1.x <= b0.x + C;
                        if (sepY != sepX ? sepY : oy <= ox)
                            push.y = (sepY ? p0.y >= b1.y - C : a0.y + a1.y >= b0.y + b1.y) ? b1.y - a0.y : b0.y - a1.y;
                        else
                            push.x = (sepX ? p0.x >= b1.x - C : a0.x + a1.x >= b0.x + b1.x) ? b1.x - a0.x : b0.x - a1.x;
                    }
                    position += push;
                    var v = velocity;
                    if (push.x * v.x < 0) v.x = 0;
                    if (push.y * v.y < 0) v.y = 0;
                    velocity = v;
                    resting |= push.y > 0;
                }
            }
            // Resting on a collider: Unity's default friction (0.4) slows the sideways speed by 0.4 × the weight.
            if (resting)
                velocity = new Vector2(Mathf.MoveTowards(velocity.x, 0, Mathf.Max(0, 0.4f * -Physics2D.gravity.y * gravityScale * dt)), velocity.y);
        }
    }
}
