// Stand-in for ProCamera2D's ProCamera2DNumericBoundaries and ProCamera2DGeometryBoundaries (working camera follow): keep the camera view inside limits / out of colliders.
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class ProCamera2DNumericBoundaries : MonoBehaviour
    {
        public bool UseTopBoundary;
        public float TopBoundary = 10f;
        public bool UseBottomBoundary;
        public float BottomBoundary = -10f;
        public bool UseLeftBoundary;
        public float LeftBoundary = -10f;
        public bool UseRightBoundary;
        public float RightBoundary = 10f;

        static float Clamp(float v, bool useMin, float min, bool useMax, float max)
        {
            if (useMin && useMax && min > max) return (min + max) / 2f;
            if (useMin && v < min) v = min;
            if (useMax && v > max) v = max;
            return v;
        }

        internal Vector3 Limit(Vector3 p, float halfW, float halfH)
        {
            p.x = Clamp(p.x, UseLeftBoundary, LeftBoundary + halfW, UseRightBoundary, RightBoundary - halfW);
            p.y = Clamp(p.y, UseBottomBoundary, BottomBoundary + halfH, UseTopBoundary, TopBoundary - halfH);
            return p;
        }
    }

    // Colliders on BoundariesLayerMask (none by default) that lie outside the view stop the camera's move towards them.
    public class ProCamera2DGeometryBoundaries : MonoBehaviour
    {
        public LayerMask BoundariesLayerMask;

        internal Vector3 Limit(Vector3 from, Vector3 to, float halfW, float halfH)
        {
            foreach (var c in FindObjectsOfType<Collider2D>())
            {
                if (!c.enabled || (BoundariesLayerMask.value & (1 << c.gameObject.layer)) == 0) continue;
                var b = c.bounds;
                to.x = Block(from.x, to.x, halfW, b.min.x, b.max.x, from.y, halfH, b.min.y, b.max.y);
            }
            foreach (var c in FindObjectsOfType<Collider2D>())
            {
                if (!c.enabled || (BoundariesLayerMask.value & (1 << c.gameObject.layer)) == 0) continue;
                var b = c.bounds;
                to.y = Block(from.y, to.y, halfH, b.min.y, b.max.y, to.x, halfW, b.min.x, b.max.x);
            }
            return to;
        }

        static float Block(float from, float to, float half, float min, float max, float other, float otherHalf, float otherMin, float otherMax)
        {
            const float eps = 1e-4f;
            if (otherMax <= other - otherHalf || otherMin >= other + otherHalf) return to;
            if (to > from && min >= from + half - eps && min < to + half) return min - half;
            if (to < from && max <= from - half + eps && max > to - half) return max + half;
            return to;
        }
    }
}
