/*
 * Enemy blaster shot that lives at most two seconds or until it leaves the view. It stops on
 * Bulletproof and Destroyable objects with a ricochet effect, damaging a Destroyable that is still
 * alive, and deals 5 damage to the Player.
 */
using Assets.Scripts.Interfaces;
using Things.Bullets;
using UnityEngine;

namespace Assets.Scripts.Things.Blaster
{
    public class BlasterBullet : MonoBehaviour
    {
        private const int DAMAGE_TO_HERO = 5;

        void Awake()
        {
            Destroy(gameObject, 2f);
        }

        void OnTriggerEnter2D(Collider2D obj)
        {
            if (obj.gameObject.CompareTag("Bulletproof"))
            {
                ActivateRikoshet();
                Destroy(gameObject);
            }

            // The same 5 points hit Destroyable objects, which must carry an IHealth component.
            if (obj.gameObject.CompareTag("Destroyable"))
            {
                ActivateRikoshet();
                var item = obj.gameObject.GetComponent<IHealth>();
                if(!item.IsDead)
                {
                    item.TakeDamage(DAMAGE_TO_HERO, DeathType.NotSet);
                }
                Destroy(gameObject);
            }

            if (obj.gameObject.tag == "Player")
            {
                var player = obj.gameObject.GetComponent<IHealth>();
                player.TakeDamage(DAMAGE_TO_HERO, DeathType.NotSet);
                Destroy(gameObject);
            }
            Debug.Log(obj.gameObject.name);
        }
        void OnBecameInvisible()
        {
            Destroy(gameObject);
        }

        private void ActivateRikoshet()
        {
            // Passing true finds the ricochet child while it is still inactive. Detaching it and
            // zeroing its rotation lets it play upright after the bullet is destroyed, and its own
            // Awake removes it half a second later.
            var ricochet = gameObject.GetComponentInChildren<Ricochet>(true);
            if (ricochet)
            {
                ricochet.gameObject.SetActive(true);
				ricochet.gameObject.transform.parent = null;
				ricochet.gameObject.transform.rotation = Quaternion.identity;
                // This destroys the Ricochet component only, not its GameObject.
                Destroy(ricochet, 0.5f);
            }
        }
    }
}
