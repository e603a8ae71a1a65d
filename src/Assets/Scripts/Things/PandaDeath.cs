using System.Linq;
using Assets.Scripts.Interfaces;
using Enemy;
using Player;
using Utils;
using UnityEngine;

namespace Assets.Scripts.Things
{
    /// <summary>
    /// A falling creature that hurts and knocks down the player once.
    /// </summary>
    public class PandaDeath : MonoBehaviour
    {
        public float TimeToDead;
        private bool _isChecked;
        private GameObject player;
        private PlayerHealth playerHealth;
        private Animator _animator;
        private bool _isDead;

        // Use this for initialization
        void Start()
        {
            // The animator is fetched in Start, so an Update before Start would find it null.
            _animator = GetComponentInChildren<Animator>();
        }

        // Awake is called when the script instance is being loaded.
        void Awake()
        {
        }

        // Update is called once per frame
        void Update()
        {
            Vector2 point = new Vector2(transform.position.x, transform.position.y);
            var hits = Physics2D.OverlapCircleAll(point, 1f);

            if (hits.Any(hit => hit.tag == "Player"))
            {
                player = GameObject.FindGameObjectWithTag("Player");
                playerHealth = player.GetComponent<PlayerHealth>();
                if (_isChecked)
                {
                    return;
                }

                _isChecked = true;
                playerHealth.Falling();
                // Along with the fall, the player takes 5 damage, only once per creature.
                playerHealth.TakeDamage(5);
                // A creature that has hit the player dies a second later, as a missed one does
                // after landing.
                Invoke("Dead", 1);
            }

            if (_isChecked)
            {
                return;
            }
            else if (hits.Any(c => c.gameObject.layer == LayerMask.NameToLayer("main")))
            {
                Debug.Log("Missed fish");

                // This runs every frame on the ground until the player is hit, so Grounded is
                // re-triggered and Dead is scheduled each time.
                _animator.SetTrigger("Grounded");

                // Dead ignores repeat calls, so only the first scheduled one takes effect.
                Invoke("Dead", 1);
            }
        }

        private void Dead()
        {
            if (_isDead)
            {
                return;
            }

            Debug.Log("Dead fish");
            _animator.SetTrigger("Dead");
            _isDead = true;

            Destroy(gameObject, TimeToDead);

            var enemyHealth = GetComponent<EnemyHealth>();
            if (enemyHealth)
            {
                enemyHealth.StartSinking();
            }
        }
    }
}
