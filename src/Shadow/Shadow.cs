/*
 * Shadow is a MonoBehaviour with no members beyond an empty constructor.
 */
using UnityEngine;

namespace Shadow
{
    public class Shadow : MonoBehaviour
    {
        public Shadow()
        {
            
        }
    }
}
