/*
 * Base for weapons that eject a casing. Shoot schedules Sleeve 0.3 s later, and Sleeve spawns
 * SleeveObject 1.7 above CurrentTransform's position at that moment, or nothing if it is
 * unassigned.
 */
using PlayerItems;
using UnityEngine;

namespace Assets.Scripts.PlayerItems
{
    public abstract class SleeveBaseWeapon : BaseWeapon
    {
        public GameObject SleeveObject;

        protected SleeveBaseWeapon()
        {

        }

        protected override void Shoot(int direction)
        {
            Invoke("Sleeve", 0.3f);
        }

        void Sleeve()
        {
            var positionSleeve = CurrentTransform.position;
            positionSleeve.y += 1.7f;
            if (SleeveObject)
            {
                Instantiate(SleeveObject, positionSleeve, Quaternion.identity);
            }
        }
    }
}
