/*
 * Shakes the ProCamera2D camera with fixed settings, and does nothing when the scene has no shake
 * instance.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;

namespace Enemy.Utils
{
    // Camera shake for blasts and heavy landings.
    public static class Shake
    {
        public static void Do()
        {
            if (ProCamera2DShake.Instance)
            {
                ProCamera2DShake.Instance.Shake(0.5f, new Vector2(5, 5), 11, 0.1f, 0, new Vector3(0, 0, 8), 0.01f, false);
            }
        }
    }
}
