/*
 * Picks the boss's next attack on a timer and plays it through the Animator. Start builds a
 * BossNextAction table that maps each attack type to a handler. Update calls ExecuteNextAction at
 * most every 2 seconds, and only while no dialog is active, the boss is alive and it is not
 * mid-jump. The Jump and Sofit handlers fall back to a fist attack when the injected
 * IDistanceMeter reports the player closer than MIN_JUMP_DISTANCE. Execute writes the chosen type
 * into animator parameters and fires the Attack trigger.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Enemy.Bosses;
using Zenject;


namespace Assets
{
    using UnityEngine;

    [RequireComponent(typeof(Enemy.Bosses.athlete.BossHealth))]
    public class Autopilot : MonoBehaviour
    {
        private Animator _animator;
        private int _lastTrigger = 1;
        private float _lastTime = 0;
        private int _counter = 0;
        private GameObject _player;
        private Enemy.Bosses.athlete.BossHealth _bossHealth;
        private const int MIN_JUMP_DISTANCE = 20;
        private INextAction _actions;

        [Inject] private IDistanceMeter _distanceMeter;

        private void Start()
        {
            _lastTime = Time.time;
            _animator = GetComponent<Animator>();
            _bossHealth = GetComponent<Enemy.Bosses.athlete.BossHealth>();
            _player = GameObject.FindGameObjectWithTag("Player");

            _actions = new BossNextAction<AttackType>(new Dictionary<AttackType, Action<AttackType>>()
            {
                [AttackType.Fist] = type => { Execute(AttackType.Fist); },
                [AttackType.Jump] = type =>
                {
                    // Distances below 20 turn the jump into a fist attack; exactly 20 still jumps.
                    if (GetDistance() < MIN_JUMP_DISTANCE)
                    {
                        Debug.Log("Too close for jumping");
                        Execute(AttackType.Fist);
                    }
                    else
                    {
                        Execute(AttackType.Jump);
                    }
                },
                [AttackType.Sofit] = type =>
                {
                    if (GetDistance() < MIN_JUMP_DISTANCE)
                    {
                        Debug.Log("Too close for sofiting");
                        Execute(AttackType.Fist);
                    }
                    else
                    {
                        Execute(AttackType.Sofit);
                    }
                }
            });
        }

        public bool InAction { get; set; }

        public bool IsExecutingJumping { get; set; }

        private void Update()
        {
            if (Dialogs.Controller.IsActive)
            {
                return;
            }

            // The int overload of Random.Range excludes its upper bound, so this threshold is
            // always 2 seconds.
            if (Time.time - _lastTime >= UnityEngine.Random.Range(2, 3))
            {
                // _lastTime is not updated here, so once the boss stops jumping the next attack
                // starts on the first frame after.
                if (_bossHealth.IsDead || IsExecutingJumping)
                {
                    return;
                }

                _actions.ExecuteNextAction();
                _lastTime = Time.time;
            }
        }

        private void Execute(AttackType type)
        {
            // Resetting first drops any pending trigger, and JumpState 0 clears the jump sub-state
            // before the new attack is set.
            _animator.ResetTrigger("Attack");
            _animator.SetInteger("JumpState", 0);
            _animator.SetInteger("AttackType", (int) type);
            _animator.SetTrigger("Attack");
        }

        private float GetDistance()
        {
            return _distanceMeter.GetDistance(transform);
        }
    }

    class DistanceMeter : IDistanceMeter
    {
        private GameObject _player;

        public DistanceMeter()
        {
            _player = GameObject.FindGameObjectWithTag("Player");
        }

        public float GetDistance(Transform transform)
        {
            // Looks the player up again if the cached object was destroyed or was not found at
            // construction.
            if (!_player)
            {
                _player = GameObject.FindGameObjectWithTag("Player");
            }

            // Only horizontal separation counts: a boss at x=5 and a player at x=30 gives 25, far
            // enough to jump.
            return Math.Abs(transform.position.x - _player.transform.position.x);
        }
    }
}
