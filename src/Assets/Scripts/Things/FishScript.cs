/*
 * Drives a falling creature that knocks the player down on close contact and is removed after it
 * lands or after two seconds. Start schedules Dead unconditionally, while a landing on the "main"
 * layer or the player coming within one unit calls or schedules it sooner. _isDead makes every
 * call after the first do nothing, so the overlapping schedules are harmless. Dead plays the
 * animation, destroys the object TimeToDead seconds later and starts any EnemyHealth sinking.
 */
using System.Linq;
using Assets.Scripts.Interfaces;
using Enemy;
using Enemy.Flying;
using Player;
using Utils;
using UnityEngine;

namespace Assets.Scripts.Things
{
    public class FishScript : MonoBehaviour
    {
        public float TimeToDead = 1;
        public AudioClip FallAudio;
        public AudioClip InflationAudio;
        public AudioClip ThrowAudio;
        
        private bool _isChecked;
        private GameObject player;
        private PlayerHealth playerHealth;
        private Animator _animator;
        private bool _isDead;

        // Use this for initialization
        void Start()
        {
            _animator = GetComponentInChildren<Animator>();

            Invoke("Dead", 2);
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            var trigger = other.gameObject.layer == LayerMask.NameToLayer("main");

            if (trigger)
            {
                if (FallAudio != null)
                {
                    Sound.PlayClipAt(FallAudio, transform.position, true);
                }
                if (InflationAudio != null)
                {
                    Sound.PlayClipAt(InflationAudio, transform.position, true);
                }

                Dead();

                // The flying enemy component is told it has landed after Dead has already started
                // the removal.
                var camicazeEnemyFly = GetComponent<CamicazeEnemyFly>();
                if (camicazeEnemyFly)
                {
                    camicazeEnemyFly.Grounded();
                }
            }
        }

        // Update is called once per frame
        void Update()
        {
            Vector2 point = new Vector2(transform.position.x, transform.position.y);
            var hits = Physics2D.OverlapCircleAll(point, 1f);

            if (hits.Any(hit => hit.CompareTag("Player")))
            {
                player = GameObject.FindGameObjectWithTag("Player");
                playerHealth = player.GetComponent<PlayerHealth>();
                // _isChecked limits the knock-down to the first frame the player is in range;
                // every later frame returns here.
                if (_isChecked)
                {
                    return;
                }
                _isChecked = true;
                playerHealth.Falling();
                // Example: with TimeToDead 1, Dead runs a second after the hit, and the object is
                // gone a further second after that.
                Invoke("Dead", TimeToDead);

                if (FallAudio != null)
                {
                    Sound.PlayClipAt(FallAudio, transform.position, true);
                }
            }

            if (_isChecked)
            {
                return;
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

            if (ThrowAudio != null)
            {
                Sound.PlayClipAt(ThrowAudio, transform.position, true);
            }

            Destroy(gameObject, TimeToDead);

            var enemyHealth = GetComponent<EnemyHealth>();
            if (enemyHealth)
            {
                enemyHealth.StartSinking();
            }
        }
    }
}
