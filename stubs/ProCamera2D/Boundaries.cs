// Stand-in for ProCamera2D's ProCamera2DNumericBoundaries and ProCamera2DGeometryBoundaries (working camera follow): keep the camera view inside limits.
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

    // Only switched on and off here: the real one stops the view at colliders on its BoundariesLayerMask, which nothing here sets.
    public class ProCamera2DGeometryBoundaries : MonoBehaviour { }
}
