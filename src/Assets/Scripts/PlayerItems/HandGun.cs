/*
 * Handgun with infinite ammo and a 0.5 s pause between shots. Each shot places the Bullet prefab
 * at an offset from the carrier's transform, chosen by aim, flight and crouch state. It never
 * calls Spend, so firing leaves Charge unchanged.
 */
using PlayerItems;
using Player;
using UnityEngine;
using Assets.Scripts.Interfaces;
using Assets.Scripts.Enums;
using Enemy.Bombs;
using Assets.Scripts.PlayerItems.Offsets;

namespace Assets.Scripts.PlayerItems
{
    public class HandGun : BaseWeapon
    {
        float verticalDimension;

        public HandGun()
        {
            // Infinite ammo makes ItemsList treat it as loaded even with Charge 0, and AddCharge
            // ignores it.
            IsInfiniteBullets = true;
        }

        public override string Name
        {
            get { return "HandGun"; }
        }

        protected override void Shoot(int direction)
        {
            var m_HeroController = FindObjectOfType<HeroController>();
            var horizontal = -0.3f * direction;
            var horizontalFlash = -1.2f * direction;
            // Standing puts the spawn point 0.9 above the transform and flying puts it at 0.
            // Aiming up raises it to 3, and crouching, checked last, sets 0.5.
            var vertical = m_HeroController.IsFly ? 0 : 0.9f;

            if (m_HeroController.AimDirection == AimDirection.Down)
            {
                horizontal = 1.2f * direction;
                horizontalFlash = horizontal;
            }

            if (m_HeroController.AimDirection == AimDirection.Up)
            {
                vertical = 3f;
                horizontal = -0.9f * direction;
                horizontalFlash = horizontal;
            }

            if (m_HeroController.IsSit)
            {
                vertical = 0.5f;
            }


            // Example: facing with direction -1, standing and aiming horizontally gives (x + 0.3,
            // y + 0.9) before GetPointPosition adds its aim shift.
            var vectorDimension = new Vector2(CurrentTransform.position.x + horizontal,
                                              CurrentTransform.position.y + vertical);
            var pointPosition = GetPointPosition(vectorDimension);
            Instantiate(Bullet, pointPosition, Quaternion.identity);
        }

        public override float Pause
        {
            get { return 0.5f; }
        }

        public override float FlashLifeTime
        {
            get { return 0.1f; }
        }

        public override WeaponType CurrentType
        {
            get { return WeaponType.Handgun; }
        }
    }
}
