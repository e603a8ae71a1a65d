/*
 * Drives a thrown projectile. It plays a launch clip when spawned. On trigger contact with the
 * player it calls Falling on the player's health, explodes and destroys itself. It also explodes
 * on floor or Bulletproof contact, and it is destroyed once it leaves every camera's view.
 */
using UnityEngine;
using Things.Effects;
using Utils;

namespace Assets.Scripts.Enemy.Bosses.athlete
{
    [RequireComponent(typeof(ExplosionNew))]
    public class ThrowableScript : MonoBehaviour
    {
        GameObject player;

        global::Player.PlayerHealth _playerHealth;

        public GameObject explosion;
        public AudioClip SoffitDropAudio;
        public AudioClip LaunchAudio;

        public float ExplosionLifeTime = 0.75f;

        void Start()
        {
            if (LaunchAudio != null)
            {
                Sound.PlayClipAt(LaunchAudio, transform.position, true);
            }
        }

        void OnTriggerEnter2D(Collider2D col)
        {
            if (col.gameObject.tag == "Player")
            {
                player = col.gameObject;
                _playerHealth = player.GetComponent<global::Player.PlayerHealth>();
                // Throws if the Player-tagged object has no PlayerHealth component.
                _playerHealth.Falling();
                CreateExplosion();
                Destroy(gameObject);
            }
            if (col.gameObject.tag == "floor" || col.gameObject.tag == "Bulletproof")
            {
                CreateExplosion();
                Destroy(gameObject);
            }
            // Runs for every trigger contact, including ones that neither explode nor destroy the
            // projectile.
            if (SoffitDropAudio != null)
            {
                Sound.PlayClipAt(SoffitDropAudio, transform.position, true);
            }
        }
        void CreateExplosion()
        {
            GameObject explosionInstance = Instantiate(explosion, gameObject.transform.position, Quaternion.identity);
            // The spawned explosion prefab is removed after ExplosionLifeTime seconds. The
            // ExplosionNew component on this object is activated separately.
            Destroy(explosionInstance, ExplosionLifeTime);
            GetComponent<ExplosionNew>().Activate();
        }

        void OnBecameInvisible()
        {
            Destroy(gameObject);
        }
    }
}
