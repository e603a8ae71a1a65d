/*
 * Variant of EnemyFly whose FlyAway does nothing, so it never flees and keeps following; Grounded
 * fires the Animator's trigger.
 */
using Assets.Scripts.Enemy.Flying;
using UnityEngine;

namespace Enemy.Flying
{
    public class CamicazeEnemyFly : EnemyFly
    {
        internal override void FlyAway()
        {
        }

        public void Grounded()
        {
            Animator.SetTrigger("Grounded");
        }
    }
}
