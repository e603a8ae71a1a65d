/*
 * Runs the fire enemy's attack. Attack plays "Hit" and schedules CallAttack after a delay of about
 * one second. CallAttack plays "Hit" again and, if the player still has health, applies fire
 * damage 0.2 seconds later. The attack sound plays only if the player was within hearing range
 * when CallAttack ran.
 */
using Enemy;
using Player;
using Utils;
using System;
using UnityEngine;

namespace Assets.Scripts.Enemy.Fire
{
    public class FireManAttack : EnemyAttack
    {
        private bool _canHear;
        private float _timer = 1f;

        void Start()
        {
            // The random offset spreads each instance's delay between 0.8 and 1.2 seconds.
            _timer += UnityEngine.Random.Range(-0.2f, 0.2f);
        }

        public override void Attack()
        {
            anim.SetTrigger("Hit");

            // Invoke finds CallAttack by its name, so renaming that method stops the delayed hit.
            Invoke("CallAttack", _timer);
        }

        public void CallAttack()
        {
            CheckCanHear();

            var player = GameObject.FindGameObjectWithTag("Player");
            var playerHealth = player.GetComponent<PlayerHealth>();

            // A player at zero health takes no more damage, but the hearing check above has
            // already run and the sound below can still play.
            if (playerHealth.currentHealth > 0)
            {
                anim.SetTrigger("Hit");

                ExecuteWithTimeout(() =>
                    {
                        playerHealth.TakeDamage(attackDamage, DeathType.Fire);
                    },
                    0.2f);
            }

            if (_canHear)
                Sound.PlayClipAt(AttackAudio, player.transform.position, true);
        }

        void CheckCanHear()
        {
            var player = GameObject.FindGameObjectWithTag("Player");

            // _canHear is true when the player is within 15 units.
            if (Vector2.Distance(gameObject.transform.position, player.transform.position) > 15f)
            {
                CannotHear();
            }
            else
            {
                CanHear();
            }
        }

        private void CannotHear()
        {
            _canHear = false;
        }

        private void CanHear()
        {
            _canHear = true;
        }
    }
}
