/*
 * Tracks a boss's health, shows it on the scene's boss health bar and runs the death sequence.
 * Hits are scaled by a global factor. While the boss AI reports itself as not vulnerable, hits are
 * cut to a hundredth and give no damage animation or blink. When health reaches zero, Death starts
 * two delayed steps: one second later the explosion, death animation and the killing of every
 * Enemy-tagged object run, and two seconds after that GoToLevel is activated.
 */
using System;
using Assets.Scripts.Enemy.Bosses;
using Assets.Scripts.Enemy.Bosses.hellboss;
using Assets.Scripts.Interfaces;
using Assets.Scripts.Statistic;
using DG.Tweening;
using Enemy.Bosses;
using UnityEngine;
using Utils;

namespace Enemy.Bosses
{
    [RequireComponent(typeof(Rigidbody2D))]
    public class Health : MonoBehaviour, IHealth
    {
        public float StartingHealth = 500;
        public Animator Animator;
        public AudioClip DeadAudio;
        public AudioClip DamageAudio;
        private bosshealthbar healthBar;
        public bool IsGlassy;
        [SerializeField] private float _currentHealth;
        private bool _death;
        public GoToLevel GoToLevel;
        public bool BeforeFirstShoot;

        /// <summary>
        /// A kinematic body is not moved by forces or collisions, so the boss stays wherever its
        /// own code puts it.
        /// </summary>
        void Start()
        {
            healthBar = GameObject.FindObjectOfType<bosshealthbar>();
            _currentHealth = StartingHealth;
            GetComponent<Rigidbody2D>().isKinematic = true;
        }

        public int Left
        {
            get { return (int) _currentHealth; }
        }

        public bool IsDead
        {
            get { return _currentHealth <= 0; }
        }

        private void SyncHealthBar()
        {
            if (healthBar)
            {
                // Negative health shows as an empty bar. For example, 120 left of 500 fills 0.24.
                healthBar.fillAmmount = (_currentHealth > 0 ? _currentHealth : 0) / StartingHealth;
            }
        }

        public void TakeDamage(float damage, DeathType type)
        {

            damage *= Statistic.Statistic.GetAmountFactor();
            // _death is set in Death, so once health has reached zero later hits are ignored and
            // Death runs only once.
            if (_death)
            {
                return;
            }
            IBossAI bossAI = GetComponent<IBossAI>();
            // Glassy is decided by the AI's IsVulnerable on every hit. For example, 200 damage
            // with a factor of 1 removes only 2.
            var isGlassy = bossAI != null && bossAI.IsVulnerable == false;

            if (isGlassy)
            {
                // A boss named Superman loses nothing while it is not vulnerable.
                if (bossAI.BossName != "Superman")
                {
                    _currentHealth -= damage / 100;
                }

            }
            else
            {
                _currentHealth -= damage;
            }

            SyncHealthBar();
            if (_currentHealth <= 0)
            {
                Death();
            }
            else
            {
                // The damage animation plays only on vulnerable hits, but the damage sound plays
                // either way.
                if (!isGlassy)
                {
                    Animator.SetInteger("DamageType", 1);
                    Animator.SetTrigger("Damage");
                }

                if (DamageAudio)
                {
                    Sound.PlayClipAt(DamageAudio, transform.position);
                }
                
            }

            // Skipped if there is no IBossAI component.
            bossAI?.SetDefaultAnimatorValue();

            SpineColorBlinker spineColorBlinker = GetComponent<SpineColorBlinker>();
            if (spineColorBlinker && !isGlassy)
            {
                spineColorBlinker.blink();
            }

            // While BeforeFirstShoot is set, every hit stops the WeakpointPlugin's actions. This
            // throws if that component is missing.
            if (BeforeFirstShoot)
            {
                GetComponent<WeakpointPlugin>().StopAll();
            }
        }

        private void Death()
        {
            _death = true;
            Animator.SetInteger("DamageType", 3);
            Animator.SetTrigger("Damage");
            if (DeadAudio)
            {
                Sound.PlayClipAt(DeadAudio, transform.position);
            }
            // Invoke finds DownToDeath by its name, so renaming that method would stop it from
            // running without any error.
            Invoke("DownToDeath", 1f); 
            StatisticInfo.EnemyKills += 100;
        }

        private void DownToDeath()
        {
            // A DestroyExplosion on the boss itself is preferred. Otherwise the first one found in
            // its children is used.
            if (GetComponent<Things.Effects.DestroyExplosion>() == null)
            {
                GetComponentInChildren<Things.Effects.DestroyExplosion>().SetActive(true);    
            }
            else
            {
                GetComponent<Things.Effects.DestroyExplosion>().SetActive(true);    
            }
            Animator.ResetTrigger("Idle");
            Animator.ResetTrigger("Damage");
            Animator.ResetTrigger("Attack");
            Animator.SetTrigger("Dead");
            Animator.SetTrigger("Damage");
            KillEnemies();
            
            // The empty sequence only serves as a two-second timer before GoToLevel is shown, if
            // it is set.
            DOTween.Sequence()
                .SetAutoKill()
                .OnComplete(() =>
                {
                    if (GoToLevel)
                    {
                        GoToLevel.gameObject.SetActive(true);
                    }
                })
                .SetDelay(2)
                .Play();
        }

        private void KillEnemies()
        {
            // If the boss is itself tagged Enemy, its own TakeDamage returns at once because
            // _death is already set.
            var enemies = GameObject.FindGameObjectsWithTag("Enemy");
            foreach (var enemy in enemies)
            {
                var health = enemy.GetComponent<IHealth>();
                if (health != null)
                {
                    health.TakeDamage(999, DeathType.NotSet);
                }
            }
        }

        public void Reset()
        {
            // Resetting is not supported and always throws.
            throw new System.NotImplementedException();
        }
    }
}
