/*
 * Automatic weapon that fires one Bullet per Shoot call, placed as in ShootGun but from the AK
 * offset sets. It keeps a magazine counter, separate from Charge, that decides the value Pause
 * returns after each shot. Both the counter and Charge start at 20.
 */
using System;
using Assets.Scripts.Enums;
using Assets.Scripts.PlayerItems.Offsets;
using Player;
using PlayerItems;
using UnityEngine;
using Utils;
using Offset = Assets.Scripts.PlayerItems.Offsets.Offset;

namespace Assets.Scripts.PlayerItems
{
    public class Submachinegun : SleeveBaseWeapon
    {
        /// <summary>
        /// Shots per magazine; also the starting Charge.
        /// </summary>
        private const int INITIAL_HOLDER_CAPACITY = 20;
        /// <summary>
        /// Value Pause returns after the last shot of a magazine; it is 0.
        /// </summary>
        private const int HOLDER_CHANGE_TIME = 0;
        private const float INITIAL_PAUSE = 0.1f;

        /*БОЕЗАПАС*/
        private int _holderCapacity = INITIAL_HOLDER_CAPACITY;

        /*ПАУЗА МЕЖДУ ВЫСТРЕЛАМИ*/
        private float _pause = INITIAL_PAUSE;

        public Offset BulletOffset = new AKOffset();
        public Offset SittingBulletOffset = new AKSittingOffset();
        public Offset FlashOffset = new AKOffsetFlash();

        public Submachinegun()
        {
            IsInfiniteBullets = false;
            Charge = INITIAL_HOLDER_CAPACITY;
        }

        public override String Name
        {
            get { return "Submachinegun"; }
        }

        protected override void Shoot(int direction)
        {
            // Counts shots down: calls 1 to 19 leave 19 down to 1 and set the pause to 0.1. Call
            // 20 reaches 0, sets the pause to HOLDER_CHANGE_TIME and refills to 20, so every
            // twentieth shot is followed by a pause of 0.
            _holderCapacity--;
            if (_holderCapacity == 0)
            {
                _pause = HOLDER_CHANGE_TIME;
                _holderCapacity = INITIAL_HOLDER_CAPACITY;
                Debug.Log("Change holder");
            }
            else
            {
                _pause = INITIAL_PAUSE;
            }

            HeroController hero = FindObjectOfType<HeroController>();

            var posBullet = new Vector2();
            var posFlash = new Vector2();

            //Direction
            switch (hero.AimDirection)
            {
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

            // Example: a standing horizontal shot with direction 1 gives x + 0.5 and y + 0.2 from
            // AKOffset.
            var positionRifle = new Vector2(CurrentTransform.position.x + posBullet.x*direction,
                                       CurrentTransform.position.y + posBullet.y);

            var flashPosition = new Vector2(CurrentTransform.position.x + posFlash.x*direction,
                                              CurrentTransform.position.y + posFlash.y);

            Vector2 flashPoint = GetPointPosition(flashPosition);
            Vector2 pointRifle = GetPointPosition(positionRifle);
            // Bullet is spawned before base.Shoot schedules the casing and before Spend runs.
            Instantiate(Bullet, pointRifle, Quaternion.identity);

            base.Shoot(direction);
            Spend();
        }

        public override float Pause
        {
            // Returns the value set by the latest Shoot, 0.1 before the first shot.
            get { return _pause; }
        }

        public override float FlashLifeTime
        {
            // Reuses INITIAL_PAUSE, so FlashLifeTime is 0.1 regardless of the magazine counter.
            get { return INITIAL_PAUSE; }
        }

        public override WeaponType CurrentType
        {
            get { return WeaponType.Submachinegun; }
        }
    }
}
