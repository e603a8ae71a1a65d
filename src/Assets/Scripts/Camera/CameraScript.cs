/*
 * Steers ProCamera2D's single shared instance: it clears or replaces what the camera follows and
 * sets horizontal view limits.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;

namespace Assets.Scripts.Camera
{
    // The level camera: follows its target through ProCamera2D.
    public class CameraScript : MonoBehaviour
    {
        public void ClearCameraTarget()
        {
            ProCamera2D.Instance.RemoveAllCameraTargets();
        }

        public void SetCameraTarget(Transform target)
        {
            // Clearing first leaves the given transform as the only target.
            ProCamera2D.Instance.RemoveAllCameraTargets();
            ProCamera2D.Instance.AddCameraTarget(target);
        }

        // Keeps the view between the two x limits.
        public void SetCustomBounds(float left, float right)
        {
            // Needs a ProCamera2DNumericBoundaries on the camera's object.
            var bounds = ProCamera2D.Instance.GetComponent<ProCamera2DNumericBoundaries>();
            bounds.UseLeftBoundary = true;
            bounds.LeftBoundary = left;
            bounds.UseRightBoundary = true;
            bounds.RightBoundary = right;
        }
    }
}
