/*
 * Bazooka weapon with finite ammo and a 0.5 s pause between shots. Each shot reads bullet offsets
 * from a GenericOffset component according to the hero's aim. It spawns the Bullet prefab at that
 * offset, shifted further by GetPointPosition. It then copies the weapon's IgnoreHero flag onto
 * any Rocket in the spawned object and spends one charge.
 */
using Assets.Scripts.Enums;
using Enemy.Bombs;
using PlayerItems;
using Player;
using UnityEngine;

namespace Assets.Scripts.PlayerItems
{
    public class Bazooka : BaseWeapon
    {
        private float verticalDimension;
        GenericOffset _offsets;

        public Bazooka()
        {
            IsInfiniteBullets = false;
        }

        public override string Name
        {
            get { return "Bazooka"; }
        }

        void Start()
        {
        }

        protected override void Shoot(int direction)
        {
            // The offsets are read again on every shot, so the GenericOffset component must sit on
            // the same GameObject as this weapon.
            _offsets = GetComponent<GenericOffset>();

            var m_HeroController = FindObjectOfType<HeroController>();
            var bulletDimension = new Vector2();
            var flashDimension = new Vector2();
            // Down takes BottomDimension and Up takes TopDimension; every other aim value falls to
            // HorizontalDimension.
            switch (m_HeroController.AimDirection)
            {
                case AimDirection.Down:
                    bulletDimension = _offsets.BottomDimension;
                    flashDimension = _offsets.FlashTopDimension;
                    break;
                case AimDirection.Up:
                    bulletDimension = _offsets.TopDimension;
                    flashDimension = _offsets.FlashTopDimension;
                    break;
                default:
                    bulletDimension = _offsets.HorizontalDimension;
                    flashDimension = _offsets.FlashHorizontalDimension;
                    break;
            }

            // Only the x offset is mirrored by direction. With position (0,0), HorizontalDimension
            // (2,1) and direction -1, the point is (-2,1) before GetPointPosition adds its own
            // shift.
            var vectorDimension = new Vector2(CurrentTransform.position.x + bulletDimension.x * direction,
                CurrentTransform.position.y + bulletDimension.y);
            var pointPosition = GetPointPosition(vectorDimension);
            var bullet = Instantiate(Bullet, pointPosition, Quaternion.identity);

            if (bullet != null)
            {
                // Rocket is searched in the children too, so the prefab root need not carry it;
                // without a Rocket the flag is simply not passed on.
                var rocket = bullet.GetComponentInChildren<Rocket>();

                if (rocket != null)
                    rocket.IgnoreHero = IgnoreHero;
            }

            var vectorFlashDimension = new Vector2(CurrentTransform.position.x + flashDimension.x,
                CurrentTransform.position.y + bulletDimension.y);
            var flashPointPosition = GetPointPosition(vectorFlashDimension);


            // Spend runs after the bullet exists, so the shot that brings Charge to zero is still
            // fired.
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
            get { return WeaponType.Bazooka; }
        }
    }
}
