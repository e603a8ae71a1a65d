/*
 * Hit points and death handling for an enemy. TakeDamage scales the amount by a global statistic
 * factor, picks the fire or normal death effect, raises Damaged, pauses any IStoppable, blinks and
 * subtracts. At zero or below, Death marks the enemy dead, records the kill and calls
 * StartSinking. StartSinking stops movement, disables the attack and spawns the scaled death
 * effect under the "board" object. It then deactivates an object that has a Hat, or moves any
 * other object far away and destroys it. Separately, Update destroys an enemy that was seen once
 * and then stayed off-camera for 20 seconds.
 */
using System;
using UnityEngine;
using Utils;
using Sound = Utils.Sound;

namespace Enemy
{
    public sealed class EnemyHealth : MonoBehaviour, Assets.Scripts.Interfaces.IHealth
    {
        public float currentHealth;
        public int startingHealth = 100;
        public float StopOnDamage = 0.5f;

        public AudioClip DieAudio;
        public AudioClip DefaultAudio;
        public AudioClip DamageAudio;
        public GameObject DeathEffect;
        public GameObject FireDeathEffect;
        public float deathEffectScale = 1f;

        public Animator anim;

        private ParticleSystem hitParticles;
        private bool isDead;
        private Assets.Scripts.Enemy.Movement movement;
        private Assets.Scripts.Enemy.BaseEnemyAttack attack;
        private GameObject _currentDeathEffect;
        private bool _visible;

        private float _timer;
        float TIME_TO_DEATH_WITHOUT_HERO = 20;

        public event EventHandler Damaged;

        void Awake()
        {
            hitParticles = GetComponentInChildren<ParticleSystem>();
            movement = GetComponent<Assets.Scripts.Enemy.Movement>();
            attack = GetComponent<Assets.Scripts.Enemy.BaseEnemyAttack>();

            // The int starting value is copied into the float health that damage reduces.
            currentHealth = startingHealth;

            _currentDeathEffect = DeathEffect;

            if (!anim)
                Debug.LogWarning(string.Format("animator cant be null: {0}", gameObject.name));
        }

        /// <summary>
        /// Truncates toward zero, so 12.7 reads as 12 and -3.4 as -3.
        /// </summary>
        public int Left
        {
            get { return (int)currentHealth; }
        }

        /// <summary>
        /// Restores only the dead flag and health; attack.enabled and the chosen death effect keep
        /// their current values.
        /// </summary>
        public void Reset()
        {
            isDead = false;
            currentHealth = startingHealth;
        }

        public void TakeDamage(float amount, DeathType deathType = DeathType.NotSet)
        {
            // Scaling happens before the dead check; for example 10 with a factor of 1.5 becomes
            // 15.
            amount *= Statistic.Statistic.GetAmountFactor();

            if (isDead)
            {
                return;
            }

            // Chosen on every hit, so the killing blow decides which effect is shown.
            if (deathType == DeathType.Fire)
            {
                _currentDeathEffect = FireDeathEffect;
            }
            else
            {
                _currentDeathEffect = DeathEffect;
            }

            // Raised before health changes, including for the killing blow.
            if (Damaged != null)
            {
                Damaged.Invoke(this, EventArgs.Empty);
            }

            var stoppable = GetComponent<Assets.Scripts.Enemy.Interfaces.IStoppable>();
            if (stoppable!=null)
            {
                // With SpottedDecisionMaker this restarts its pause timer at StopOnDamage seconds.
                stoppable.Stop(StopOnDamage);
            }
            
            Debug.Log("Damage " + currentHealth + "-" + amount);
            var blinker = GetComponent<SpineColorBlinker>();
            if (blinker)
            {
                blinker.blink();
            }

            // For example 100 - 15 = 85 plays the Damage trigger; landing exactly on 0 counts as
            // death.
            currentHealth -= amount;

            if (currentHealth <= 0)
            {
                Death();
            }
            else
            {
                if (anim)
                {
                    anim.SetTrigger("Damage");
                }
                else
                {
                    Debug.LogWarning(string.Format("animator cant be null: {0}", gameObject.name));
                }

                if (DamageAudio)
                    Sound.PlayClipAt(this.DamageAudio, this.transform.position);

                if (GetComponent<Assets.Scripts.Enemy.Flying.EnemyFly>())
                {
                    // A flying enemy that survives a hit flies away.
                    GetComponent<Assets.Scripts.Enemy.Flying.EnemyFly>().FlyAway();
                }
            }
        }

        void Death()
        {
            Debug.Log("Flying is Dead");

            var shadow = GetComponentInChildren<Hb2DShadow>();
            if (shadow != null)
            {
                shadow.HideShadow();
            }

            // Set before the effects run so any later TakeDamage returns early.
            isDead = true;

            StartSinking();
            
            Sound.PlayClipAt(DieAudio, this.transform.position);

            Assets.Scripts.Statistic.TempStatisticInfo.EnemyKills += 1;
            Achievments.AchievmentRepository.AddKilling();
        }

        public void StartSinking()
        {
            if (movement)
                movement.LetsDie();

            if (attack)
                attack.enabled = false;

            // The effect spawns 5 × deathEffectScale above the enemy; a scale of 2 puts it 10
            // units up.
            float offset = 5 * deathEffectScale;
            Vector2 spawnPosition = new Vector2(transform.position.x, transform.position.y + offset);

            if (_currentDeathEffect)
            {
                // Scales the referenced object itself before cloning, so the clone takes the same
                // scale.
                _currentDeathEffect.transform.localScale = new Vector3(deathEffectScale, deathEffectScale);
                GameObject currentDeathEffect = Instantiate(_currentDeathEffect, spawnPosition, Quaternion.identity);
                currentDeathEffect.transform.SetParent(GameObject.FindGameObjectWithTag("board").transform);
                Debug.Log(_currentDeathEffect.name+" death initiated for : "+gameObject.name);
                // The clone is removed after 1.25 seconds.
                Destroy(currentDeathEffect, 1.25f);
            }

            if (gameObject.GetComponent<Assets.Scripts.Things.EnemyGenerator.Hat>() != null)
                Invoke("SetInactive", 0.01f);
            else
            {
                // Moved far away at once and destroyed 0.1 s later.
                transform.position = new Vector3(-10000, -10000, 0);
                Destroy(gameObject, 0.1f);
            }
        }

        private void SetInactive()
        {
            Debug.Log("SetInactive");
            
            gameObject.SetActive(false);
        }

        public bool IsDead
        {
            get { return this.isDead; }
        }

        private bool _wasVisible = false;
        /// <summary>
        /// The timer runs only after the object has been visible at least once and is now
        /// invisible. Becoming visible again resets it; after 20 s off-camera the object is
        /// destroyed.
        /// </summary>
        void Update()
        {
            if (_visible ||  !_wasVisible)
                return;

            if (_timer < TIME_TO_DEATH_WITHOUT_HERO)
            {
                _timer += Time.deltaTime;
                return;
            }

            Destroy(gameObject, 0.1f);
        }

        /// <summary>
        /// Unity calls this when no camera renders the object any longer.
        /// </summary>
        void OnBecameInvisible()
        {
            Debug.Log("GameObject invisible, timer start");
            _visible = false;
        }

        void OnBecameVisible()
        {
            Debug.Log("GameObject visible, timer start");
            _timer = 0;
            _visible = true;
            _wasVisible = true;
        }
    }
}
