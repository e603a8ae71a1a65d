/*
 * Reports its object's world position as a Vector2, with z discarded.
 */
using UnityEngine;

namespace Assets.Scripts.Enemy.Bosses.superman.Plugins
{
    public class LaserStartPoint : MonoBehaviour
    {
        public Vector2 GetPosition()
        {
            return transform.position;
        }
    }
}
