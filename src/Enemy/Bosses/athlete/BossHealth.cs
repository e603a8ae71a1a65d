/*
 * Health for the athlete boss. Hits are scaled by a global factor, and the boss is only truly hurt
 * while its Animator's JumpState is 4. A hit in that state does ten times the damage, plays the
 * damage trigger, sound and blink, and sets JumpState back to 0. Any other hit does plain damage
 * and clears the pending Damage trigger. At zero health, Death hides every shadow, triggers
 * Weakpoint and starts the explosion, and GoToLevel is activated five seconds later.
 */
using System;
using Assets;
using Assets.Scripts.Enemy;
using Assets.Scripts.Interfaces;
using Assets.Scripts.Statistic;
using DG.Tweening;
using Things.Effects;
using UnityEngine;
using Utils;

namespace Enemy.Bosses.athlete
{
    public class BossHealth : MonoBehaviour, IHealth
    {
        private bosshealthbar healthBar;
        public float currentHealth;
        public int startingHealth = 500;
        public Animator Animator;
        public AudioClip DeadAudio;
        public AudioClip DamageAudio;
        private bool isDead;
        private bool isSinking;
        private BaseEnemyAttack attack;
        public float sinkSpeed = 2.5f;
        public int scoreValue = 1000;
        public float bossArmorInPercent = 80f;
        private const int MINIMUM_DAMAGE = 1;
        private Autopilot _autopilot;
        public GoToLevel GoToLevel;

        void Awake()
        {
            // An Animator set in the inspector is kept. Only a missing one is looked up on this
            // object.
            if (!Animator)
            {
                Animator = GetComponent<Animator>();
            }
            attack = GetComponent<BaseEnemyAttack>();
            currentHealth = startingHealth;
            healthBar = GameObject.FindObjectOfType<bosshealthbar>();
            _autopilot = GetComponent<Autopilot>();
        }

        public int Left
        {
            get { return (int)currentHealth; }
        }

        public void TakeDamage(float amount, DeathType deathType)
        {
            amount *= Statistic.Statistic.GetAmountFactor();
            if (isDead)
            {
                return;
            }

            // Because JumpState is reset to 0, only the first hit of a jump is multiplied. With
            // amount 5 and a factor of 1, that hit removes 50 and the next removes 5.
            if (Animator.GetInteger("JumpState") == 4)
            {
                Debug.Log("JumpState=4;Damage=10");
                Animator.SetTrigger("Damage");
                Animator.SetInteger("JumpState", 0);
                currentHealth -= 10 * amount;
                PlayAudio(DamageAudio);
                SpineColorBlinker spineColorBlinker = GetComponent<SpineColorBlinker>();
                if (spineColorBlinker)
                {
                    spineColorBlinker.blink();
                }
            }
            else
            {
                currentHealth -= 1 * amount;
                Animator.ResetTrigger("Damage");
            }
            
            SyncHealthBar();
            if (currentHealth <= 0)
            {
                Death();
            }
        }

        private void PlayAudio(AudioClip playAudio)
        {
            if (playAudio != null)
            {
                Sound.PlayClipAt(playAudio, transform.position);
            }
        }


        private void SyncHealthBar()
        {
            if (healthBar)
            {
                // For example, 250 of 500 fills half the bar.
                healthBar.fillAmmount = currentHealth / startingHealth;
            }
        }

        private void Death()
        {
            Debug.Log("Death");
            isDead = true;
            StartSinking();

            Hb2DShadow[] shadows = FindObjectsOfType<Hb2DShadow>();
            foreach (var item in shadows)
            {
                item.HideShadow();
            }

            Animator.ResetTrigger("Damage");
            Animator.SetTrigger("Weakpoint");
            StatisticInfo.EnemyKills += 100;
        }

        //Релоад
        private void GoToStartScreen()
        {
            // This runs by name through Invoke five seconds after StartSinking, and it throws if
            // GoToLevel is unset.
            GoToLevel.gameObject.SetActive(true);
        }

        /// <summary>
        /// StartSinking handles only the effects and the delayed scene change. Death sets isDead
        /// before calling it, which blocks any further hits.
        /// </summary>
        public  void StartSinking()
        {
            if (attack)
            {
                attack.enabled = false;
            }
            PlayAudio(DeadAudio);
            // Requires a DestroyExplosion on this object, otherwise this call throws.
            GetComponent<DestroyExplosion>().SetActive(true);
            Invoke("GoToStartScreen", 5f);
        }

        public void Reset()
        {
            // Resetting is not supported and always throws.
            throw new NotImplementedException();
        }

        public bool IsDead {
            get { return isDead; }
        }


    }
}
