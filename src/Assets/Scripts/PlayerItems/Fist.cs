/*
 * Fist weapon that starts with 5 charges and waits 0.6 s between uses. Each use spawns the Bullet
 * prefab just beside the carrier's transform, offset by aim, then spends one charge.
 */
using Assets.Scripts.Enums;
using PlayerItems;
using Player;
using UnityEngine;

namespace Assets.Scripts.PlayerItems
{
    public class Fist : BaseWeapon
    {
        private float verticalDimension;

        public Fist()
        {
            IsInfiniteBullets = false;
            Charge = 5;
        }

        public override string Name
        {
            get { return "Fist"; }
        }

        protected override void Shoot(int direction)
        {
            var m_HeroController = FindObjectOfType<HeroController>();
            // Unlike the guns there is no flight or crouch adjustment: vertical stays 0 except
            // when aiming up, where it becomes 3.
            var horizontal = -0.4f * direction;
            var vertical = 0.0f;

            // Aiming down changes the x offset from -0.4 to 1.2 times direction.
            if (m_HeroController.AimDirection == AimDirection.Down)
            {
                horizontal = 1.2f * direction;
            }

            if (m_HeroController.AimDirection == AimDirection.Up)
            {
                vertical = 3f;
                horizontal = -0.9f * direction;
            }

            var vectorDimension = new Vector2(CurrentTransform.position.x + horizontal,
                CurrentTransform.position.y + vertical);
            var pointPosition = GetPointPosition(vectorDimension);
            // The spawn point also gets GetPointPosition's aim-dependent shift, so the final x and
            // y differ from the offsets set above.
            Instantiate(Bullet, pointPosition, Quaternion.identity);


            Spend();
        }

        public override float Pause
        {
            get { return 0.6f; }
        }

        public override float FlashLifeTime
        {
            get { return 0.1f; }
        }

        public override WeaponType CurrentType
        {
            get { return WeaponType.Fist; }
        }
    }
}
