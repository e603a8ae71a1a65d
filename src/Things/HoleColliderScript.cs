using Assets.Scripts.Interfaces;
using Manager;
using Player;
using DG.Tweening;
using UnityEngine;

namespace Things
{
    /// <summary>
    /// A pit that kills on touch when DeathByTouch is set, or otherwise when a player or enemy
    /// leaves its trigger.
    /// </summary>
    public class HoleColliderScript : MonoBehaviour, IRespawning
    {
        public AudioClip FallClip;
        public bool DeathByTouch;

        AudioSource _sound;

        bool _created;

        void OnTriggerEnter2D(Collider2D col)
        { 
            // Once the pit has killed the player, it ignores everything until Respawn clears _created.
            if (_created)
                return;

            if (col.gameObject.CompareTag("Player"))
            {
                _sound = Utils.Sound.PlayClipAt(FallClip, gameObject.transform.position, true);
                if (DeathByTouch)
                {
                    Death(col.gameObject.GetComponent<IHealth>());
                }
            }
        }

        void Death(IHealth health)
        {
            if (health.IsDead)
                return;

            // The fall sound is muted when the player dies here, so it does not keep playing after
            // death.
            if (_sound)
            {
                _sound.mute = true;
            }
            // This deals more than any health left, even after the difficulty scaling, so the hit
            // is always lethal.
            health.TakeDamage(float.MaxValue);

            // Only the player's death disarms the pit; after an enemy's it stays armed.
            _created = health is PlayerHealth;
        }

        void OnTriggerExit2D(Collider2D col)
        {
            if (_created)
                return;

            Debug.Log("HoleCollider collide with: " + col.name);

            if (col.gameObject.CompareTag("Player") || col.gameObject.CompareTag("Enemy"))
            {
                Death(col.gameObject.GetComponent<IHealth>());
            }
        }

        // Restart level
        public void Respawn()
        {
            // _created is cleared one second after respawn so the respawned player is not killed
            // again straight away.
            DOTween.Sequence()
                .SetDelay(1)
                .OnComplete(() =>
                {
                    _created = false;
                });
        }
    }
}
