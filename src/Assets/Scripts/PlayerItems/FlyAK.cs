/*
 * Submachine gun that starts with 300 charges. Each shot counts down a 20-round holder and spawns
 * the Bullet prefab at an offset taken from Offset objects chosen by aim and crouch state. It then
 * calls the SleeveBaseWeapon Shoot and spends one charge. The pause before the next shot is
 * normally 0.1 s and becomes HOLDER_CHANGE_TIME on the shot that empties the holder.
 */
using Assets.Scripts.PlayerItems.Offsets;
using Assets.Scripts.Enums;
using PlayerItems;
using Player;
using UnityEngine;

namespace Assets.Scripts.PlayerItems
{
    public class FlyAK : SleeveBaseWeapon
    {
        private const int INITIAL_HOLDER_CAPACITY = 20;
        private const int HOLDER_CHANGE_TIME = 0;
        private const float INITIAL_PAUSE = 0.1f;

        /// <summary>
        /// BulletOffset covers up, down and standing horizontal aim, and SittingBulletOffset covers
        /// crouched horizontal aim.
        /// </summary>
        public Offset BulletOffset = new AKFlyOffset();
        public Offset SittingBulletOffset = new AKSittingOffset();
        public Offset FlashOffset = new AKOffsetFlash();

        /// <summary>
        /// Rounds left in the current holder, counted separately from Charge.
        /// </summary>
        private int _holderCapacity = INITIAL_HOLDER_CAPACITY;

        private float _pause = INITIAL_PAUSE;

        public FlyAK()
        {
            IsInfiniteBullets = false;
            Charge = 300;
        }

        public override string Name
        {
            get { return "FlyAK"; }
        }

        protected override void Shoot(int direction)
        {
            // Example: the 20th shot brings the holder to 0, so Pause returns 0 after that shot
            // and the count resets to 20; every other shot leaves 0.1.
            _holderCapacity -= 1;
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

            var m_HeroController = FindObjectOfType<HeroController>();
            Vector2 bulletDimension;
            switch (m_HeroController.AimDirection)
            {
                case AimDirection.Down:
                    bulletDimension = BulletOffset.BottomDimension;
                    break;
                case AimDirection.Up:
                    bulletDimension = BulletOffset.TopDimension;
                    break;
                default:
                    if (m_HeroController.IsSit)
                        bulletDimension = SittingBulletOffset.HorizontalDimension;
                    else
                        bulletDimension = BulletOffset.HorizontalDimension;
                    break;
            }

            // As in the other offset weapons, only x is mirrored by direction: with BulletOffset x
            // 2 and direction -1 the spawn point starts 2 units to the left.
            var vectorDimension = new Vector2(CurrentTransform.position.x + bulletDimension.x * direction,
                CurrentTransform.position.y + bulletDimension.y);
            var pointPosition = GetPointPosition(vectorDimension);
            Instantiate(Bullet, pointPosition, Quaternion.identity);

            // The base call comes after the bullet is spawned and before Spend.
            base.Shoot(direction);
            Spend();
        }

        public override float Pause
        {
            get { return _pause; }
        }

        /// <summary>
        /// Always returns INITIAL_PAUSE, 0.1 s, whatever the current pause is.
        /// </summary>
        public override float FlashLifeTime
        {
            get { return INITIAL_PAUSE; }
        }

        public override WeaponType CurrentType
        {
            get { return WeaponType.Submachinegun; }
        }
    }
}
