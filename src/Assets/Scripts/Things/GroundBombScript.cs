/*
 * Blows up as soon as an enemy or the player enters its trigger, spawning an Explosion 2.5 units
 * below itself, then removing itself and shaking the screen.
 */
using Enemy.Utils;
using Player;
using UnityEngine;

namespace Assets.Scripts.Things
{
    public class GroundBombScript : MonoBehaviour
    {
        public Explosion Explosion;

        void OnTriggerEnter2D(Collider2D obj)
        {
            Debug.LogWarning("Collision with" + obj.gameObject.name);

            if (obj.gameObject.CompareTag("Enemy") || obj.gameObject.CompareTag("Player"))
            {
                Explode();
            }
        }

        void Explode()
        {
            var position = transform.position;
            position.y -= 2.5f;

            //Spawn exposion
            var explosion = Instantiate(Explosion, position, new Quaternion(0, 0, 0, 0));
            explosion.IgnoreHero = false;
            // Execute receives the bomb's own position, not the lowered spawn point; Destroy is
            // deferred to the end of the frame, so Shake still runs.
            explosion.Execute(gameObject, transform.position, 7f);

            //Suicide
            Destroy(gameObject);

            Shake.Do();
        }
    }
}
