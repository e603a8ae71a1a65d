/*
 * Timed enemy attack that can shove the player's body sideways.
 */
using Assets.Scripts.Base;
using UnityEngine;

namespace Assets.Scripts.Enemy
{
    public class BaseEnemyAttack : TimerAction
    {
        internal Rigidbody2D PlayerBody;

        /// <summary>
        /// The sign of direction picks the side. The force is (1500 × direction, 0), and nothing
        /// happens while PlayerBody is unset.
        /// </summary>
        public void AddForce(int direction)
        {
            var vector = new Vector3();
            vector.x = 5f;
            if (PlayerBody)
            {
                PlayerBody.AddForce(vector * 300f * direction);
            }
        }
    }
}
