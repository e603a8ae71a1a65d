/*
 * Exposes the world position of its object as a Vector2, dropping z.
 */
using UnityEngine;

namespace Assets.Scripts.Enemy.Bosses.superman.Plugins
{
    public class FirePoint : MonoBehaviour
    {
        public Vector2 GetPosition()
        {
            return transform.position;
        }
    }
}
