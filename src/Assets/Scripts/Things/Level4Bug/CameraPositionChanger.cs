/*
 * Switches the camera's bottom boundary as the player leaves this trigger: on when they exit to
 * its left, off when they exit to its right; Reset turns it back on.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;

namespace Assets.Scripts.Things.Level4Bug
{
    public class CameraPositionChanger : MonoBehaviour
    {
        public GameObject Camera;

        public void Reset()
        {
            Camera.GetComponent<ProCamera2DNumericBoundaries>().UseBottomBoundary = true;
        }

        void OnTriggerExit2D(Collider2D collider)
        {
            if (collider.CompareTag("Player"))
            {
                Camera.GetComponent<ProCamera2DNumericBoundaries>().UseBottomBoundary =
                    collider.transform.position.x < transform.position.x;
            }
        }
    }
}
