/*
 * Removes its GameObject half a second after Awake, which runs on first activation.
 */
using UnityEngine;

namespace Things.Bullets
{
    public class Ricochet : MonoBehaviour
    {
        void Awake()
        {
            Destroy(gameObject, 0.5f);
        }
    }
}
