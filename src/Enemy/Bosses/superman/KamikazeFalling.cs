/*
 * When the player enters this trigger, this calls Falling on the player's PlayerHealth component;
 * other colliders are ignored.
 */
using Player;
using UnityEngine;

namespace Enemy.Bosses.superman
{
    public class KamikazeFalling : MonoBehaviour
    {
        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.gameObject.tag == "Player")
            {
                PlayerHealth plHealth = collision.gameObject.GetComponent<PlayerHealth>();
                plHealth.Falling();
            }
        }
    }
}
