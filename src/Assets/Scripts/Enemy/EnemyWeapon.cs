/*
 * Passes the inspector-set WeaponType number to the Animator's "WeaponType" integer parameter
 * once, when the component starts.
 */
using UnityEngine;

namespace Assets.Scripts.Enemy
{
    public class EnemyWeapon : MonoBehaviour
    {
        public Animator Animator;
        public int WeaponType;

        private void Start()
        {
            Animator.SetInteger("WeaponType", WeaponType);
        }
    }
}
