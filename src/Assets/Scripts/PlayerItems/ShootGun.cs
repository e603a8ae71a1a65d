/*
 * Shotgun that spawns one Bullet per Shoot call at a point chosen from the hero's aim and posture.
 * Shoot finds the HeroController and picks bullet and flash offsets from the three Offset sets. It
 * mirrors their x by direction and passes the points through GetPointPosition. It then
 * instantiates Bullet, lets SleeveBaseWeapon schedule a casing and calls Spend.
 */
using System;
using Assets.Scripts.Enums;
using Assets.Scripts.PlayerItems;
using Assets.Scripts.PlayerItems.Offsets;
using Player;
using PlayerItems;
using UnityEngine;
using Utils;
using Offset = Assets.Scripts.PlayerItems.Offsets.Offset;

namespace Assets.Scripts.PlayerItems
{
    public class ShootGun : SleeveBaseWeapon
    {
        /// <summary>
        /// Plain Offset objects set at field initialization; any other Offset subclass can take
        /// their place.
        /// </summary>
        public Offset BulletOffset = new ShotgunOffset();
        public Offset FlashOffset = new ShotgunFlashOffset();
        public Offset SittingBulletOffset = new ShotgunSittingOffset();

        public ShootGun()
        {
            IsInfiniteBullets = false;
            // Starts with 16 rounds and without infinite bullets.
            Charge = 16;
        }

        public override String Name
        {
            get { return "ShootGun"; }
        }

        protected override void Shoot(int direction)
        {
            HeroController hero = FindObjectOfType<HeroController>();

            var posBullet = new Vector2();
            var posFlash = new Vector2();

            //Direction
            switch (hero.AimDirection)
            {
                // Up and down aims use BulletOffset whether or not the hero sits; only horizontal
                // aim checks IsSit.
                case AimDirection.Up:
                    posBullet = BulletOffset.TopDimension;
                    posFlash = FlashOffset.TopDimension;
                    break;
                case AimDirection.Down:
                    posBullet = BulletOffset.BottomDimension;
                    posFlash = FlashOffset.BottomDimension;
                    break;
                default:
                    if (hero.IsSit)
                    {
                        posBullet = SittingBulletOffset.HorizontalDimension;
                    }
                    else
                    {
                        posBullet = BulletOffset.HorizontalDimension;
                    }
                    posFlash = FlashOffset.HorizontalDimension;
                    break;
            }

            // Example: aim up with direction -1 gives x + 0.7 and y + 5 relative to
            // CurrentTransform, since TopDimension is (-0.7, 5).
            var positionRifle = new Vector2(CurrentTransform.position.x + posBullet.x *direction,
                                       CurrentTransform.position.y + posBullet.y);

            var flashPosition = new Vector2(CurrentTransform.position.x + posFlash.x*direction,
                                              CurrentTransform.position.y + posFlash.y);

            Vector2 flashPoint = GetPointPosition(flashPosition);
            Vector2 pointRifle = GetPointPosition(positionRifle);
            Instantiate(Bullet, pointRifle, Quaternion.identity);

            base.Shoot(direction);
            Spend();
        }

        public override float Pause
        {
            // 0.5 s, against 0.1 for MachineGun.
            get { return 0.5f; }
        }

        public override float FlashLifeTime
        {
            get { return 0.2f; }
        } 

        public override WeaponType CurrentType
        {
            get { return WeaponType.Shootgun; }
        }
    }
}
