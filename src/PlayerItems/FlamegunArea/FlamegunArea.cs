/*
 * Damage trigger for the flamethrower area. Each Enemy- or Destroyable-tagged collider whose
 * object has a living IHealth takes 10 fire damage when it enters, and again on each stay
 * callback.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Interfaces;
using UnityEngine;

namespace PlayerItems.FlamegunArea
{
    public class FlamegunArea : MonoBehaviour
    {
        public FlamegunArea()
        {

        }

        void OnTriggerEnter2D(Collider2D hit)
        {
            var list = new List<IHealth>();
            if (hit.CompareTag("Enemy") || hit.CompareTag("Destroyable"))
            {
                var health = hit.gameObject.GetComponent<IHealth>();
                if (health != null && !list.Contains(health) && !health.IsDead)
                {
                    health.TakeDamage(10f, DeathType.Fire);
                    list.Add(health);
                }
            }
        }

        /// <summary>
        /// Stay repeats the enter logic, so damage keeps adding up for as long as the target
        /// overlaps the active area.
        /// </summary>
        void OnTriggerStay2D(Collider2D hit)
        {
            var list = new List<IHealth>();
            if (hit.CompareTag("Enemy") || hit.CompareTag("Destroyable"))
            {
                var health = hit.gameObject.GetComponent<IHealth>();
                if (health != null && !list.Contains(health) && !health.IsDead)
                {
                    health.TakeDamage(10f, DeathType.Fire);
                    list.Add(health);
                }
            }
        }
    }
}
