/*
 * Receives the animation event "hit" and calls Hit on the EnemyAttack found in a parent.
 */
using Enemy;
using UnityEngine;

namespace Assets.Scripts.Enemy.Minions
{
    public class MinionAnimationEvents : MonoBehaviour
    {
        void hit()
        {
            GetComponentInParent<EnemyAttack>().Hit();
        }
    }
}
