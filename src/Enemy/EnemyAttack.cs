/*
 * Close-range attack for an enemy. On each Update it linecasts from sightStart to attackEnd
 * against the "player" layer. While the enemy is alive, and either the hero is on that line or
 * IsEveryTimeAttack applies within 25 units, it hands Attack to ExecuteWithTimeout with a jittered
 * interval. Attack pauses the parent IStoppable, triggers the "Hit" animation, sends
 * AttackActivateEvent and schedules StopAttack after AttackDuration. Hit either knocks the player
 * down or deals damage, now or after PauseBeforeDamage. With Camikaze set, the enemy also spawns
 * Bomb, runs its Explosion and deals 200 damage to itself.
 */
using System;
using Assets.Scripts.Enemy;
using Assets.Scripts.Enemy.Interfaces;
using Player;
using Statistic;
using UnityEngine;
using Utils;
using Zenject;
using Sound = Utils.Sound;

namespace Enemy
{
    public class EnemyAttack : Assets.Scripts.Enemy.BaseEnemyAttack, IEnemyAttack
    {
        public Transform sightStart;
	    public Transform attackEnd;
        public AudioClip AttackAudio;
        public bool IsEveryTimeAttack;
        public float PauseBeforeDamage;
        public float timeBetweenAttacks = 0.5f;

        public int attackDamage = 10;

        public Animator anim;

        public float AttackDuration = 1.2f;

        private EnemyHealth _enemyHealth;
        private bool _playerInRange;
	    public bool Falling;
	    private Assets.Scripts.Enemy.Movement _movementController;
	    public GameObject Bomb;
	    public bool Camikaze;

        [Inject]
	    private Assets.Scripts.Enemy.Bosses.IDistanceMeter _distanceMeter;

	    private float _timer;

	    private void Awake()
	    {            
            // _timer starts at 0, so this makes it a per-instance offset of ±0.2 s added to the
            // interval; for example 0.5 + 0.13 = 0.63 s.
            _timer += UnityEngine.Random.Range(-0.2f, 0.2f);

            _enemyHealth = GetComponent <EnemyHealth>();
	    }

	    private void Update()
	    {
            // Without sightStart the component does nothing.
            if (sightStart == null)
            {
                return;
            }
            
			// 1 << layer index builds a mask that contains only the "player" layer.
			_playerInRange = Physics2D.Linecast(sightStart.position, attackEnd.position, 1 << LayerMask.NameToLayer("player"));


            GameObject player = GameObject.FindGameObjectWithTag("Player");

            var isNear = Vector2.Distance(gameObject.transform.position, player.transform.position) < 25f;

            // Attacks while alive, either every time within 25 units or when the hero is in range.
            if (((IsEveryTimeAttack && isNear) || _playerInRange) && _enemyHealth.currentHealth > 0f)
            {
                ExecuteWithTimeout(Attack, timeBetweenAttacks + _timer);
            }
	    }

	    public bool CanMove()
	    {
	        return false;
	    }

	    public virtual void Attack()
		{            
            GameObject player = GameObject.FindGameObjectWithTag("Player");

		    // A dead hero stops the attack before any pause, animation or message.
		    if (player.GetComponent<Assets.Scripts.Interfaces.IHealth>().IsDead)
		    {
		        return;
		    }

		    var stoppable = GetComponentInParent<IStoppable>();
		    if (stoppable != null)
		    {
		        stoppable.Stop();
		    }

            var plugin = GetComponent<Enemy.Patrol.PatrolBehaviorPlugin>();
            // Attack calls Hit directly only for enemies with Think or a Patrol-type plugin; for
            // other enemies this method plays the animation without calling Hit.
            if (GetComponent<Think>() || (plugin && plugin.Type == Assets.Scripts.Enemy.Patrol.BehaviourType.Patrol))
            {
                Hit();
            }

            anim.SetTrigger("Hit");

            gameObject.SendMessage("AttackActivateEvent", SendMessageOptions.DontRequireReceiver);

            // Invoked by name: StopAttackTrigger sends StopAttack AttackDuration seconds later,
            // closing the window opened by AttackActivateEvent.
            Invoke("StopAttackTrigger", AttackDuration);

            #region Camikaze
            
            if (Camikaze)
		    {
                var bomb = Instantiate(Bomb, gameObject.transform.position, Quaternion.identity);
                bomb.GetComponent<Explosion>().Execute(gameObject, gameObject.transform.position, 5);
                // If the IHealth is EnemyHealth with the default 100 starting health, this is
                // lethal unless the statistic factor brings it below 100.
                GetComponent<Assets.Scripts.Interfaces.IHealth>().TakeDamage(200f);
            }

            #endregion
		}

	    public void Hit()
	    {
            var plugin = GetComponent<Enemy.Patrol.PatrolBehaviorPlugin>();


            GameObject player = GameObject.FindGameObjectWithTag("Player");
	        PlayerHealth playerHealth = player.GetComponent<PlayerHealth>();

            // The hero must be alive and on the sight line, unless IsEveryTimeAttack is set, which
            // skips both checks.
            if ((playerHealth.currentHealth <= 0f || !_playerInRange) && !IsEveryTimeAttack)
                return;

            // This branch deals no hit-point damage. It knocks the player down and applies an
            // impulse of 200 sideways and 100 up; direction is -1 when the enemy is to the right,
            // so the push is always away from the enemy.
            if (GetComponent<Think>() || (Falling && plugin.InAction))
            {
                playerHealth.Falling();
                int direction = gameObject.transform.position.x - player.transform.position.x > 0f ? -1 : 1;
                playerHealth.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(200f * direction, 100f), ForceMode2D.Impulse);
            }
            else if (PauseBeforeDamage > 0f)
            {
                // Invoked by name, so the delayed TakeDamage re-checks the sight line when it
                // runs.
                Invoke("TakeDamage", PauseBeforeDamage);
            }
            else
                TakeDamage();

            Sound.PlayClipAt(this.AttackAudio, player.transform.position); 
	    }

	    private void StopAttackTrigger()
	    {
            gameObject.SendMessage("StopAttack", SendMessageOptions.DontRequireReceiver);
	    }

		private void TakeDamage()
		{	
			GameObject player = GameObject.FindGameObjectWithTag("Player");
            // Recomputed here so a hero who left the line during PauseBeforeDamage takes no
            // damage.
            _playerInRange = Physics2D.Linecast(sightStart.position, attackEnd.position, 1 << LayerMask.NameToLayer("player"));
            
			if (_playerInRange)
			{
				PlayerHealth playerHealth = player.GetComponent <PlayerHealth>();
                playerHealth.TakeDamage(attackDamage);
            }
		}
    }
}
