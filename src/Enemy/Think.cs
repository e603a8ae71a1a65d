using UnityEngine;

namespace Enemy
{
    // Marks an enemy whose melee hit knocks the hero back instead of hurting him.
    public class Think : MonoBehaviour
    {
    }
}
