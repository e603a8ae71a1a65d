/*
 * Base for destructible things with health. TakeDamage lowers health, plays an optional Damage
 * trigger and calls the overridable Death once health reaches zero, and Reset revives the object
 * for respawn. Subclasses change how dying looks by overriding Death and Reset.
 */
using Assets.Scripts.Enemy;
using Assets.Scripts.Interfaces;
using Assets.Scripts.Utils;
using Statistic;
using UnityEngine;

namespace Assets.Scripts.Things
{
	public class BlastedObject : ActivatingObject, IHealth
	{
		public Animator Animator;
		private const string TRIGGER_RESPAWN = "Refresh";
		private const string TRIGGER_DAMAGE = "Damage";

		private bool _isDead = false;

		[SerializeField]
		private float _currentHealth;
        protected Explosion ExplosionObject;
		public int _startingHealth = 30;

		// Use this for initialization
        private void Start()
        {
            _currentHealth = _startingHealth;
            // Adds a fresh Explosion component, which subclasses fire through ExplosionObject.
            ExplosionObject = gameObject.AddComponent<Explosion>();
        }
		public void TakeDamage(float amount, DeathType deathType)
		{
			if (_isDead)
			{
				return;
			}

			_currentHealth -= amount;

			if (Animator && AnimatorHelper.ContainsParam(Animator, TRIGGER_DAMAGE))
				Animator.SetTrigger(TRIGGER_DAMAGE);

			if (_currentHealth <= 0f)
			{
				// Death runs before _isDead is set, so an override still sees IsDead as false.
				// Later hits return early, so Death runs once per life. With 30 health, hits of 20
				// and 15 leave −5 and call Death.
				Death();
				_isDead = true;
			}
		}

		public int Left
		{
			get { return (int)_currentHealth; }
		}

		public virtual void Death()
		{
			Debug.Log("Death: " + name);
			if (Animator && AnimatorHelper.ContainsParam(Animator, TRIGGER_DAMAGE))
				Animator.SetTrigger(TRIGGER_DAMAGE);
		}

		public bool IsDead
		{
			get { return _isDead; }
		}

		public override void Reset()
		{
			_currentHealth = _startingHealth;
			_isDead = false;
			base.Reset();

			if (Animator && AnimatorHelper.ContainsParam(Animator, TRIGGER_RESPAWN))
				Animator.SetTrigger(TRIGGER_RESPAWN);
		}
	}
}
