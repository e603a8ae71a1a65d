using UnityEngine;

namespace Enemy
{
    // Marks a prefab that a respawn point creates where the prefab itself stands.
    public class StaticItems : MonoBehaviour
    {
    }
}
