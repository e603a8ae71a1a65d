/*
 * Moves an enemy toward the player in short steps. Execute puts the state machine in Stepping and
 * starts a coroutine that returns it to Staying after StepTime seconds. Update moves toward the
 * player at MoveSpeed only while Stepping. StepMovingEvents calls Execute from an animation event.
 */
using Assets.Scripts.Base;
using Assets.Scripts.Enemy.Interfaces;
using Assets.Scripts.Enemy.Moving.Step;
using System;
using System.Collections;
using UnityEngine;

namespace Enemy.Moving.Step
{
    public class StepMoving : Assets.Scripts.Enemy.BasePlugin
    {
        public float MoveSpeed;
        public float StepTime = 0.3f;

        StateMachine<StepStates> _stateMachine = new StateMachine<StepStates>();

        public override void Execute()
        {
            _stateMachine.InOut(StepStates.Stepping);

            // Each call starts its own coroutine, so if Execute runs again within StepTime, the
            // earlier timer sets Staying first and ends the newer step early.
            Delay(StepTime, () =>
            {
                _stateMachine.InOut(StepStates.Staying);
            });
        }

        void Delay(float waitTime, Action act)
        {
            StartCoroutine(DelayImpl(waitTime, act));
        }

        IEnumerator DelayImpl(float waitTime, Action act)
        {
            yield return new WaitForSeconds(waitTime);
            act();
        }

        void GoToPlayer()
        {
            var player = GameObject.FindGameObjectWithTag("Player");
            transform.position = Vector2.MoveTowards(transform.position, player.transform.position, MoveSpeed * Time.deltaTime);
        }

        void Update()
        {
            if (_stateMachine.CurrentState == StepStates.Stepping)
            {
                GoToPlayer();
            }
        }
    }
}
