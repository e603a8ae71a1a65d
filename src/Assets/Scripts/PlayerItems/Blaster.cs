/*
 * Blaster weapon with finite ammo and a 1.5 s pause between shots. Each shot places the Bullet
 * prefab at a fixed offset from the carrier's transform, chosen by aim, flight and crouch state,
 * then spends one charge.
 */
using Assets.Scripts.Enums;
using PlayerItems;
using Player;
using UnityEngine;

namespace Assets.Scripts.PlayerItems
{
    public class Blaster : BaseWeapon
    {
        private float verticalDimension;
        GenericOffset _offsets;
        private GameObject _activeLaser;

        public Blaster()
        {
            IsInfiniteBullets = false;
        }

        public override string Name
        {
            get { return "Blaster"; }
        }

        protected override void Shoot(int direction)
        {
            var m_HeroController = FindObjectOfType<HeroController>();
            var horizontal = -0.3f * direction;
            // Flying drops the vertical offset to 0; otherwise the spawn point starts 0.3 above
            // the transform.
            var vertical = m_HeroController.IsFly ? 0 : 0.3f;

            if (m_HeroController.AimDirection == AimDirection.Down)
            {
                horizontal = 1.2f * direction;
            }

            if (m_HeroController.AimDirection == AimDirection.Up)
            {
                vertical = 3f;
                horizontal = -0.9f * direction;
            }

            // This check comes after the aim cases, so crouching forces vertical 0.5 even when
            // aiming up, while keeping the horizontal value chosen for the aim.
            if (m_HeroController.IsSit)
            {
                vertical = 0.5f;
            }

            // Example: facing with direction 1, standing and aiming down gives (x + 1.2, y + 0.3)
            // before GetPointPosition.
            var vectorDimension = new Vector2(CurrentTransform.position.x + horizontal,
                CurrentTransform.position.y + vertical);
            var pointPosition = GetPointPosition(vectorDimension);
            Instantiate(Bullet, pointPosition, Quaternion.identity);


            Spend();
        }

        public override float Pause
        {
            get { return 1.5f; }
        }

        public override float FlashLifeTime
        {
            get { return 0.1f; }
        }

        public override WeaponType CurrentType
        {
            get { return WeaponType.Blaster; }
        }
    }
}
