/*
 * Turns a ground enemy toward the player and drives its run animation, layered on the base
 * Movement update. Each frame Update finds the player and calls Execute, which acts only beyond 3
 * units: a staying enemy just turns, any other one sets its "Speed" parameter. SetStateAttack and
 * SetStateChasing switch a small state machine; in the attack state a staying enemy only turns.
 * The direction field and the transform's yaw are flipped together in ChangeDirection, which
 * StepMovingEvents also calls through IChangeDirectionByEvents.
 */
using Assets.Scripts.Base;
using Assets.Scripts.Enemy.Interfaces;
using System;
using UnityEngine;

namespace Assets.Scripts.Enemy.Fire
{
    public class Chasing : Movement, IChangeDirectionByEvents
    {
        private Transform _playerTransform;

        /// <summary>
        /// Facing sign, -1 or 1. Yaw 0 goes with 1 and yaw 180 goes with -1.
        /// </summary>
        int direction;

        StateMachine<AttackState> _states = new StateMachine<AttackState>();

        void Awake()
        {
            // Awake runs before any Update, so this reads _facingLeft before Movement.Update has
            // set it from the player's position.
            direction = FacingLeft ? -1 : 1;
        }

        void Update()
        {
            // A staying enemy in the attack state only turns. The distance check and the base
            // grounding update are skipped for that frame.
            if (_states.CurrentState == AttackState.Attack && IsStaying)
            {
                ChangeDirection();
                return;
            }

            _playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
            Execute();

            base.Update();
        }

        public void SetStateAttack()
        {
            _states.InOut(AttackState.Attack);
        }

        public void SetStateChasing()
        {
            _states.InOut(AttackState.Chasing);
        }

        public void Execute()
        {
            if (Vector3.Distance(transform.position, _playerTransform.position) > 3)
            {
                if (IsStaying)
                {
                    ChangeDirection();
                    return;
                }

                // Only the magnitude goes to the animator, so the sign of direction does not
                // change the value.
                Animator.SetFloat("Speed", Math.Abs(MoveSpeed * direction));
            }
        }

        public void ChangeDirection()
        {
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            _playerTransform = player.transform;

            // The enemy is already heading toward the player, for example direction -1 with the
            // enemy at x 5 and the player at x 2, so nothing changes.
            if (direction < 0 && transform.position.x > _playerTransform.position.x ||
                direction > 0 && transform.position.x < _playerTransform.position.x)
            {
                // Do Nothing
                return;
            }

            // Otherwise it flips: with direction 1, the enemy at x 5 and the player at x 2, the
            // yaw becomes 180 and direction becomes -1.
            if (direction > 0)
            {
                transform.eulerAngles = new Vector2(0, 180);
            }
            else
            {
                transform.eulerAngles = new Vector2(0, 0);
            }

            direction = direction * -1;

        }
    }
}
