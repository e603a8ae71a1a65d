/*
 * Animation event receivers that pass grenade and Molotov throws to the PlayerShoot component on
 * this object or a parent.
 */
using UnityEngine;

namespace Assets.Scripts.Player
{
    public class AnimatorEvents : MonoBehaviour
    {
        void granade()
        {
            GetComponentInParent<PlayerShoot>().CreateGrenade();
        }

        void molotov()
        {
            GetComponentInParent<PlayerShoot>().CreateMolotov();
        }
    }
}
