/*
 * Destructible car whose health drops through damage stages. Below 120 it smokes and sets the
 * animator's DamageLevel to 1, and below 70 it sets it to 2. At zero it plays Explode and, once
 * per life, schedules ExecuteExplosion after Delay seconds. That blast plays a random clip,
 * damages an area whose range is the distance from DamageCenter to DamageEdge, calls Shake.Do and
 * counts toward the BlowUp10Cars achievement. After the explosion, Player or Enemy colliders
 * entering or leaving its trigger push the hood down or up. Respawn, also used by Reset, returns
 * it to Idle at full health.
 */
using Assets.Scripts.Interfaces;
using Enemy.Utils;
using Things.Effects;
using UnityEngine;
using Utils;

namespace Assets.Scripts.Things {
	public class CarScript : MonoBehaviour, IHealth {
		private const string IS_HOOD_DOWN = "IsHoodDown";
		private const string DAMAGE_LEVEL = "DamageLevel";
		private const string TRIGGER_RESPAWN = "Refresh";
		public AudioClip[] ExplosionAudio;
		public int Delay;
		public Transform DamageEdge;
		public Transform DamageCenter;
		public AudioClip hoodDownAudio;
		public AudioClip hoodUpAudio;
		public int StartingHealth = 300;
		private float _currentHealth;
		private Animator _animator;
		private CarScript.CarState _state = CarState.Idle;
		private Explosion _explosionObject;

		public CarScript()
		{
			// HasMoreState starts true, so the explosion branch depends on the animator's
			// DamageLevel being below 3.
			HasMoreState = true;
		}

		private void Start ()
		{
			_currentHealth = StartingHealth;
			_explosionObject = gameObject.AddComponent<Explosion>();
			_animator = GetComponentInChildren<Animator>();
		}
	    public int Left
	    {
	        get { return (int)_currentHealth; }
	    }
		public void TakeDamage (float damage, DeathType deathType)
		{
			_currentHealth -= damage;
			Debug.Log(_animator.GetInteger(DAMAGE_LEVEL));
			// Each check reads DamageLevel from the animator, so each stage fires once. One big
			// hit can pass both: 300 health taking 250 leaves 50, which sets level 1 and then
			// level 2 in the same call.
			if (_currentHealth < 120f && _animator.GetInteger(DAMAGE_LEVEL) < 1)
			{
				_state = CarState.Smoke;
			    if (GetComponentInChildren<ParticleSystem>())
			        GetComponentInChildren<ParticleSystem>().Play();
				Debug.Log("Сработала сигнализация, пошел дым");
				_animator.SetInteger(DAMAGE_LEVEL, 1);
			}

			if (_currentHealth < 70f && _animator.GetInteger(DAMAGE_LEVEL) < 2)
			{
				Debug.Log("Второе повреждение");
				_animator.SetInteger(DAMAGE_LEVEL, 2);
			}

			if (_currentHealth <= 0f)
			{
				if (_animator.GetInteger(DAMAGE_LEVEL) < 3 || !HasMoreState)
				{
					Debug.Log("Взрыв");
					_animator.SetTrigger("Explode");
					// Further hits at zero health set the Explode trigger again but cannot
					// schedule a second blast while the state stays Exploded.
					if (_state != CarState.Exploded)
					{
						_state = CarState.Exploded;
						Invoke("ExecuteExplosion", Delay);
					}
				}
			}
		}

		public bool HasMoreState { get; set; }

		public enum CarState
		{
			Idle,
			Smoke,
			Fire,
			Exploded
		}

		public void ExecuteExplosion()
		{
            // Int Range excludes its upper bound, so any clip from 0 to Length − 1 can play. At
            // least one clip is needed.
            var clipIndex = (int)Mathf.Floor(Random.Range(0, ExplosionAudio.Length));
            Sound.PlayClipAt(ExplosionAudio[clipIndex], gameObject.transform.position, true);
            
			var explosionDamageRange = Vector2.Distance(DamageCenter.transform.position, DamageEdge.transform.position);
			_explosionObject.Execute(gameObject, DamageCenter.transform.position, explosionDamageRange);
			Shake.Do();
            Achievments.AchievmentRepository.BlowUp10Cars();
		}

		public bool IsDead
		{
			get
			{
				return _state == CarState.Exploded;
			}
		}

		public void Reset()
		{
			Respawn();
		}

		void OnTriggerEnter2D(Collider2D col) {
			if (col.gameObject.tag == "Player" || col.gameObject.tag == "Enemy") {
				// The hood reacts only after the explosion. Checking IS_HOOD_DOWN keeps the sound
				// from replaying while the hood is already down.
				if (_state == CarState.Exploded && !_animator.GetBool(IS_HOOD_DOWN)) {
					_animator.SetBool(IS_HOOD_DOWN, true);
                    Sound.PlayClipAt(hoodDownAudio, transform.position, true);
					Debug.Log("Player On the Roof");
				}
			}
		}

		void OnTriggerExit2D(Collider2D col) {
			if (col.gameObject.tag == "Player" || col.gameObject.tag == "Enemy") {
				if (_state == CarState.Exploded && _animator.GetBool(IS_HOOD_DOWN)) {
					_animator.SetBool(IS_HOOD_DOWN, false);
                    Sound.PlayClipAt(hoodUpAudio, transform.position, true);
					Debug.Log("Player out of the Roof");
				}
			}
		}

        public void Respawn()
        {
            Debug.Log("Respawn car");
            // Damage levels and particles are reset too, and a pending ExecuteExplosion is
            // cancelled.
            CancelInvoke("ExecuteExplosion");
            _state = CarState.Idle;
            _currentHealth = StartingHealth;

            if(GetComponentInChildren<ParticleSystem>())
            GetComponentInChildren<ParticleSystem>().Stop();
			if (_animator)
			{
				_animator.SetInteger(DAMAGE_LEVEL, 0);
				_animator.SetTrigger(TRIGGER_RESPAWN);
			}
        }
    }
}
