/*
 * Watches a 1-unit circle around a falling bomb every frame. The first time the player is inside
 * it, the player's Falling is called, "Grounded" fires and the fall sound plays. Touching a
 * collider on the "main" layer ends all checks and schedules Dead. Dead plays "Dead", destroys the
 * object after TimeToDead and starts sinking if an EnemyHealth is attached.
 */
using Utils;
using Spine;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Enemy.Flying
{
    public class CamicazeBomb : MonoBehaviour
    {
        public float TimeToDead = 1f;

        private bool _isChecked = false;
        private bool _playerHit = false;
        private GameObject _player;
        private global::Player.PlayerHealth _playerHealth;
        private Animator _animator;

        public AudioClip fallAudio;
        [SerializeField]
        public AudioClip[] fallAudioList;

        public void Start()
        {
            _animator = GetComponentInChildren<Animator>();
        }

        bool _isDead = false;

        public void Update()
        {
            Vector2 GroundCheckPosition = new Vector2(transform.position.x, transform.position.y);
            Collider2D[] hitColliders = Physics2D.OverlapCircleAll(GroundCheckPosition, 1f);

            // After landing nothing more is checked, so a bomb lying on the ground no longer
            // reacts to the player and Dead is scheduled only once.
            if (_isChecked)
            {
                return;
            }

            // A player hit does not set _isChecked, so the bomb still dies on the ground; it brings
            // the hero down once.
            if (!_playerHit && hitColliders.Any(hit => hit.CompareTag("Player")))
            {
                _playerHit = true;
                _player = GameObject.FindGameObjectWithTag("Player");
                _playerHealth = _player.GetComponent<global::Player.PlayerHealth>();
                _playerHealth.Falling();

                Debug.Log("Hit fish");
                _animator.SetTrigger("Grounded");
                Sound.PlayClipAt(fallAudio, transform.position, true);
            }

            // Landing on any collider in the "main" layer ends the bomb's fall.
            if (hitColliders.Any(c => c.gameObject.layer == LayerMask.NameToLayer("main")))
            {
                _isChecked = true;

                Debug.Log("Missed");
                _animator.SetTrigger("Grounded");

                // Dead runs TimeToDead after landing and destroys the object TimeToDead later.
                // With the default of 1, the bomb disappears 2 seconds after it touches down.
                Invoke("Dead", TimeToDead);
                Sound.PlayClipAt(fallAudio, transform.position, false);
            }
        }

        void Dead()
        {
            // Returns at once on any call after the first, so the trigger, the destroy and the
            // sinking happen only once.
            if (_isDead)
            {
                return;
            }

            _animator.SetTrigger("Dead");
            _isDead = true;

            Destroy(gameObject, TimeToDead);

            var health = GetComponent<global::Enemy.EnemyHealth>();
            if (health != null)
            {
                health.StartSinking();
            }
        }
    }
}
