/*
 * Ranged throwing attack for an enemy. On each Update it refreshes the player reference and the
 * range check, adds time while the player is in range, and when the interval has passed, or on the
 * first sighting, triggers "Hit" and schedules Attack after PitchPause. Attack opens an attack
 * window through the AttackActivateEvent and StopAttack messages. With ToHero set it throws a bomb
 * at the player; otherwise, if an ExplosiveObject component is present, it sets that off toward
 * the side the sight points.
 */
using Things.Explosive;
using UnityEngine;
using Utils;

namespace Enemy
{
    public class EnemyPitch : Assets.Scripts.Enemy.BaseEnemyAttack
    {
        public GameObject bomb;

        public Transform SightStart;
        public Transform AttackEnd;

        public AudioClip AttackAudio;
        public Animator Animator;

        public float TimeBetweenAttacks = 2f;
        public float PitchPause = 0.7f;

        public float AttackDuration = 0.8f;
        private float _timeBetweenAttacks = 2f;

        private float _timer;

        public bool ToHero;
        private EnemyHealth _enemyHealth;

        private int _direction = 1;
        private bool _firstAttack = true;

        private GameObject _player;
        private ExplosiveObject _explosiveObject;

        private void Awake()
        {
            _enemyHealth = GetComponent<EnemyHealth>();
            _explosiveObject = GetComponent<ExplosiveObject>();
        }

        private void StopAttackTrigger()
        {
            gameObject.SendMessage("StopAttack", SendMessageOptions.DontRequireReceiver);            
        }

        void Update()
        {
            // Has to come first because it assigns _player, which the following lines use.
            var playerInRange = GetPlayerInRange();

            Debug.DrawLine(transform.position , _player.transform.position);
            if (playerInRange)
            {
                // Time only builds while the player is in range, so time out of range does not
                // count toward the interval.
                _timer += Time.deltaTime;
            }
            
            // Computed after the range check, so the box cast uses the previous frame's direction.
            _direction = _player.transform.position.x < transform.position.x ? -1 : 1;
            
            // With TimeBetweenAttacks 2, the first throw starts as soon as the player is in range,
            // then one follows after every 2 s spent in range.
            if (IsTimeToAttack() && playerInRange && _enemyHealth.currentHealth > 0f)
            {
                _firstAttack = false;

                Animator.SetTrigger("Hit");
                Invoke("Attack", PitchPause);
                _timer = 0;
            }
        }

        private bool IsTimeToAttack()
        {
            return _timer >= TimeBetweenAttacks || _firstAttack;
        }

        private bool GetPlayerInRange()
        {
            _player = GameObject.FindGameObjectWithTag("Player");

            // The range is the horizontal gap between SightStart and AttackEnd. A square of twice
            // that size is cast that far; Vector2.left × -1 points right when _direction is 1. A
            // "main" layer collider on the line to the player blocks the check.
            float range = Mathf.Abs(SightStart.position.x - AttackEnd.position.x);
            return Physics2D.BoxCast(SightStart.position,new Vector2(range*2,range*2), 0f, Vector2.left * -_direction, range, 1 << LayerMask.NameToLayer("player"))
                   && !Physics2D.Linecast(SightStart.position, _player.transform.position, 1 << LayerMask.NameToLayer("main"));
        }

        private void Attack()
        {
            gameObject.SendMessage("AttackActivateEvent", SendMessageOptions.DontRequireReceiver);

            Invoke("StopAttackTrigger", AttackDuration);

	        var playerInRange = GetPlayerInRange();
	        // Range is checked again after the wind-up pause, so a player who left in the meantime
	        // is not targeted.
	        if (ToHero && playerInRange)
	        {
	            // Points the bomb's right axis at the player.
	            Vector2 rotation = (_player.transform.position - transform.position).normalized;

                GameObject _bomb = Instantiate(bomb, transform.position, Quaternion.identity);
                _bomb.transform.right = rotation;

		        var pos = (_player.transform.position);
				// Aims 2 units above the player and applies an impulse of magnitude 40.
				pos.y += 2f;
		        var dif = pos - transform.position;

		        _bomb.GetComponent<Rigidbody2D>().AddForce(dif.normalized * 40, ForceMode2D.Impulse);
	        }
			else if (_explosiveObject != null)
			{
				// -1 when SightStart lies to the right of AttackEnd.
				var direction = SightStart.position.x - AttackEnd.position.x > 0 ? -1: 1;
				_explosiveObject.Explose(direction);
			}
			
	        if (AttackAudio != null) 
                Sound.PlayClipAt(AttackAudio, transform.position);
        }
    }
}
