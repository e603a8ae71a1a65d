using Assets.Scripts;
using Assets.Scripts.Camera;
using Assets.Scripts.Interfaces;
using Manager;
using Assets.Scripts.Player;
using Assets.Scripts.Statistic;
using Assets.Scripts.Utils;
using DG.Tweening;
using System;
using UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// Класс здоровья героя
    /// </summary>
    public class PlayerHealth : MonoBehaviour, IHealth, IHealthAdding, IFreezable
    {
        public int startingHealth = 100; // Начальное здоровье
        public float currentHealth; // Тукущее здоровье

        public Image damageImage; // Вспышка красного при получении урона

        public AudioClip DieClip; // Аудиозапись для смерти
        public AudioClip DamageClip; // Аудиозапись для урона

        /// <summary>
        /// Эффект смерть
        /// </summary>
        public GameObject DeathEffect;

        [Range(0, 360)]
        /// <summary>
        /// Цвет эффекта смерти
        /// </summary>
        public int DeathEffectHue;

        /// <summary>
        /// Only its renderer is hidden on death, so the object and its colliders remain.
        /// </summary>
        public GameObject charObject; // Дочерний объект для рендера перса
        public GameObject shadowObject; // Дочерний объект для рендера тени
        private float deathEffectScale = 1f; // Масштабирование эффекта смерти

        private HeroController _movement; // Контроллер перса

        private PlayerShoot _shoot; // Класс стрельбы

        public UI.heathbar healthBar; // Хп бар

        public Animator animator; // Аниматор для анимации смерти и т.п.

        private bool _isDead;  // Мертв ли герой
        private bool _damaged; // Получил ли урон герой
        private bool _isFreeze;// Нельзя ли двигаться

		private const float FALLING_DAMAGE = 15; // Урон от падения

        private void Awake()
        {
            _movement = GetComponent<HeroController>();
            _shoot = GetComponent<PlayerShoot>();
            currentHealth = startingHealth;

            healthBar = FindObjectOfType<heathbar>();
        }

        private void Start()
        {
            Transitions.Self.Subscribe(this);
        }

        public int Left
        {
            get { return (int)currentHealth; }
        }

        public void Reset()
        {
            
        }

        // Почти нулевой урон игнорируется
        // Герой получил урон и он умер, то запускаем условия смерти (Death())
        // Если же еще жив, то издаем звук, что он получил урон
        public void TakeDamage(float amount, DeathType deathType = DeathType.NotSet)
        {
            // Hits smaller than 0.01 either way are dropped: no flash, sound or animation.
            if (Math.Abs(amount) < 0.01f)
            {
                return;
            }

            _damaged = true;

            currentHealth -= amount;

            SyncHealthBar();

            animator.SetTrigger("Damage");

			// _isDead guards against a second Death while health stays at or below zero.
			if (currentHealth <= 0 && !_isDead)
			{
				this.Death();
			}
			else
				Utils.Sound.PlayClipAt(DamageClip, this.gameObject.transform.position, true);

        }

		private void Death()
		{
            // Freezing locks the rigidbody in place before the death effect and transition start.
            Freeze();
			DOTween.Sequence().SetAutoKill(true).OnComplete(
			() =>
				{
					Transitions.Self.TransitionStart();
				}
			).SetDelay(1);

			// Set after scheduling the transition but before the respawn or reload is queued, so
			// Update stops input immediately.
			_isDead = true;

			// The effect is raised 5 units times the scale, e.g. 5 at scale 1, and the prefab's
			// own scale is changed before cloning.
			var scaleY = 5f * this.deathEffectScale;
			var deathEffectPos = new Vector2(this.transform.position.x, this.transform.position.y + scaleY);
			this.DeathEffect.transform.localScale = new Vector3(this.deathEffectScale, this.deathEffectScale);
			Instantiate(this.DeathEffect, deathEffectPos, Quaternion.identity);

			Utils.Sound.PlayClipAt(DieClip, this.gameObject.transform.position, true);

			this.charObject.GetComponent<Renderer>().enabled = false;

			if (_movement != null)
			{
				_movement.HideShadow();
			}

            // Scenes with "boss" or "level-flying" in their name restart completely after 3
            // seconds; others respawn the hero.
            if (SceneManager.GetActiveScene().name.Contains("boss") ||
                SceneManager.GetActiveScene().name.Contains("level-flying"))
            {
                // Called by name through Invoke, so renaming the method breaks it silently.
                this.Invoke("ReloadLevel", 3);
            }
            else
            {
                this.Invoke("Respawn", 3);
            }

			StatisticInfo.FlintKills++;

            Achievments.AchievmentRepository.AddFlintDeath();

			Achievments.AchievmentRepository.SaveStat();
		}

        private void ReloadLevel()
        {
            // Statistics are frozen while the scene reloads and released when the tween ends.
            DOTween.Sequence().
                SetDelay(1).
                OnPlay(() =>
            {
                Statistic.Statistic.FreezeStat = true;
                SceneManager.LoadScene(SceneManager.GetActiveScene().name);
            }).OnComplete(() =>
                {
                    Statistic.Statistic.FreezeStat = false;
                });

            Transitions.Self.TransitionEnd();
            
        }

        public void Freeze()
        {
            GetComponent<Rigidbody2D>().constraints =
            RigidbodyConstraints2D.FreezeAll;
            _isFreeze = true;
        }

        public void UnFreeze()
        {
            // Unfreezing keeps rotation locked so the hero stays upright.
            GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
            _isFreeze = false;
        }

        private void Respawn()
        {
            Transitions.Self.TransitionEnd();
            FindObjectOfType<LevelManager>().RespawnPlayer();

			_isDead = false;

            // Health goes back to startingHealth, so the bar is full again.
            this.currentHealth = startingHealth;
            if (this.healthBar)
            {
                this.healthBar.fillAmmount = 1;
            }

            animator.SetTrigger("Alive");
            this.charObject.GetComponent<Renderer>().enabled = true;
        }

        /// <summary>
        /// Добавить здоровья
        /// </summary>
        /// <param name="health">Сколько добавить <see cref="int"/></param>
        public void AddHealth(int health)
        {
            // Health is capped at 100 no matter what startingHealth is.
            if (this.currentHealth + health > 100)
            {
                this.currentHealth = 100;
            }
            else
            {
                this.currentHealth += health;
            }
            

            SyncHealthBar();
        }

        /// <summary>
        /// Синхронизировать здоровье с хп баром
        /// </summary>
        private void SyncHealthBar()
        {
            if (this.healthBar)
            {
                // Fraction of startingHealth, e.g. 75 of 100 gives 0.75; it can drop below 0 and
                // the god mode value can exceed 1.
                this.healthBar.fillAmmount = this.currentHealth / this.startingHealth;
            }
        }

        /// <summary>
        /// Здоровье <see cref="float"/>
        /// </summary>
        public float Current
        {
            get { return this.currentHealth; }
        }

        /// <summary>
        /// Падение 
        /// </summary>
        public void Falling()
		{
		    // Falls do nothing while frozen or dead, which also stops repeats during the 0.3
		    // second freeze below.
		    if (_isFreeze || _isDead) return;
		    // A fall costs a fixed 15 and skips the damage flash that TakeDamage sets.
		    this.currentHealth -= FALLING_DAMAGE;
			this.SyncHealthBar();
			Utils.Sound.PlayClipAt(this.DamageClip, this.gameObject.transform.position, true);
			if (this.currentHealth <= 0 && !_isDead)
			{
                this.Death();
                // The dead hero stays frozen: the fall's unfreeze below must not run.
                return;
			}

            this.animator.SetInteger("AimType", 0);
            this.animator.SetTrigger("FallDown");
			// All Transitions subscribers freeze for 0.3 seconds to play the fall animation.
			DOTween.Sequence().SetAutoKill(true)
				.OnPlay(
					Transitions.Self.Freeze
				)
				.SetDelay(0.3f)
				.OnComplete(
					Transitions.Self.UnFreeze
				);

		}

		/// <summary>
		/// Мертв ли герой
		/// </summary>
		public bool IsDead
		{
			get { return _isDead; }
		}
    }
}
