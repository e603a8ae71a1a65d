/*
 * Hypnoshit weapon with finite ammo and a 0.5 s pause between shots. Each shot spawns the Bullet
 * prefab and a muzzle flash at two separate offsets from the carrier's transform, both chosen by
 * aim, then spends one charge. The flash goes through CreateFlash, which turns it to match the aim
 * and removes it after FlashLifeTime. There is no flight or crouch adjustment.
 */
using Assets.Scripts.Enums;
using PlayerItems;
using Player;
using UnityEngine;

namespace Assets.Scripts.PlayerItems
{
    public class Hypnoshit : BaseWeapon
    {
        private float verticalDimension;


        public Hypnoshit()
        {
            IsInfiniteBullets = false;
        }

        public override string Name
        {
            get { return "Hypnoshit"; }
        }

        protected override void Shoot(int direction)
        {
            var m_HeroController = FindObjectOfType<HeroController>();
            var horizontalBullet = -0.3f * direction;
            // For horizontal aim the flash sits further back than the bullet (-1.2 against -0.3
            // times direction). Aiming down or up gives both the same x offset.
            var horizontalFlash = -1.2f * direction;

            // Bullet and flash both start 0.9 above the transform; aiming up lifts the bullet to 3
            // but the flash only to 1.8.
            var verticalBullet = 0.9f;
            var verticalFlash = 0.9f;

            if (m_HeroController.AimDirection == AimDirection.Down)
            {
                horizontalBullet = 1.2f * direction;
                horizontalFlash = horizontalBullet;
            }

            if (m_HeroController.AimDirection == AimDirection.Up)
            {
                verticalBullet = 3f;
                verticalFlash = 1.8f;
                horizontalBullet = -0.9f * direction;
                horizontalFlash = horizontalBullet;
            }


            var vectorDimension = new Vector2(CurrentTransform.position.x + horizontalBullet,
                                              CurrentTransform.position.y + verticalBullet);
            var pointPosition = GetPointPosition(vectorDimension);
            Instantiate(Bullet, pointPosition, Quaternion.identity);

            vectorDimension = new Vector2(CurrentTransform.position.x + horizontalFlash,
                                              CurrentTransform.position.y + verticalFlash);
            // The flash point gets the same GetPointPosition shift as the bullet.
            var pointPositionFlash = GetPointPosition(vectorDimension);

            CreateFlash(Flash, pointPositionFlash);

            Spend();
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
            get { return WeaponType.Hypnoshit; }
        }
    }
}
