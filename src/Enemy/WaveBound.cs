using UnityEngine;

namespace Enemy
{
    // Marks the two respawn points that bound a wave's area.
    public class WaveBound : MonoBehaviour
    {
    }
}
