/*
 * Keeps the Shoot projectile behaviour and removes the shot once it is more than 15 units from the
 * player, checked every frame.
 */
using UnityEngine;

namespace Assets.Scripts.Things
{
    public class ShotgunShoot : Shoot
    {
        void Update()
        {
            GameObject player = GameObject.FindGameObjectWithTag("Player");

            if (Vector2.Distance(gameObject.transform.position, player.transform.position) > 15)
            {
                Destroy(gameObject);
            }
        }

    }
}
