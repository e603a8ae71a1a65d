/*
 * Base Unity component for player weapons. StartShooting checks IsActive, plays the fire clip and
 * calls the subclass Shoot, which spawns projectiles relative to CurrentTransform.
 * GetPointPosition and CreateFlash read the hero's facing and aim from the Player-tagged object to
 * shift spawn points and turn flashes. Spend lowers Charge and updates the weapon bar; when a
 * finite weapon runs dry, it is deactivated and ItemsList steps to the previous loaded weapon.
 * SetTransform must be called before any shot, since every position is derived from
 * CurrentTransform.
 */
using Assets.Scripts.Enums;
using UI;
using UnityEngine;
using Utils;

namespace PlayerItems
{
    public abstract class BaseWeapon : MonoBehaviour
    {
        /// <summary>
        /// Found on the first Spend and reused afterwards.
        /// </summary>
        private weaponbar _weaponBar;
        /// <summary>
        /// Carrier transform set by SetTransform; every spawn point is an offset from it.
        /// </summary>
        internal Transform CurrentTransform;

        public AudioClip Clip;

        public GameObject Bullet,
                          Flash;

        public abstract WeaponType CurrentType { get; }
        //Текущий оружия
        public abstract string Name { get; }
        //Имя обьекта оружия
        internal bool IsInfiniteBullets { get; set; }
        //конечность патронов
        private float _nextFire = 0.5f;
        //Время по до след. возможности стрельбы
        public int Charge { get; set; }
        //Оставшийся объем патронов
        public abstract float Pause { get; }
        //время перезарядки оружия
        public abstract float FlashLifeTime { get; }
        /// <summary>
        /// Bazooka copies this onto the Rocket of each projectile it spawns.
        /// </summary>
        public bool IgnoreHero { get; set; }
        //Признак что герой может прострелить себе ногу :)

        protected virtual void Shoot(int direction)
        {
        }

        protected void CreateFlash(GameObject flash, Vector2 vectorDimension)
        {
            if (!flash) return;
            var obj = Instantiate(flash,
                                  vectorDimension,
                                  Quaternion.identity);

            var heroObject = GameObject.FindGameObjectWithTag("Player");
            var heroController = heroObject.GetComponent<Player.HeroController>();

            // The x rotation input follows facing, not the Left or Right aim bit.
            var direction = heroController.FacingLeft ? -1 : 1;

            const int X_IMPULSE = 45;
            // AimDirection is tested as bit flags: a Left or Right bit gives plus or minus 45 on
            // x; Up gives +45 and Down, checked last, gives -45 on y.
            var xImpulse = (heroController.AimDirection & AimDirection.Left) == AimDirection.Left || (heroController.AimDirection & AimDirection.Right) == AimDirection.Right ? X_IMPULSE * direction : 0;

            int yImpulse = 0;
            if ((heroController.AimDirection & AimDirection.Up) == AimDirection.Up)
                yImpulse = X_IMPULSE;
            if ((heroController.AimDirection & AimDirection.Down) == AimDirection.Down)
                yImpulse = -X_IMPULSE;

            // Example: facing left with the Up and Left bits set gives x -45 and y 45, so the
            // flash turns 135 degrees.
            var angle = GetRotation(xImpulse, yImpulse);
            obj.transform.Rotate(0, 0, angle);
            // The flash is destroyed after the subclass's FlashLifeTime.
            Destroy(obj, FlashLifeTime);
        }

        /// <summary>
        /// Maps impulse signs to a z angle: right only 0; up-right and down-left 45; up-left and
        /// down-right 135; up only 90; down only -90; left only, or no impulse at all, 180.
        /// </summary>
        float GetRotation(float xImpulse, int yImpulse)
        {
            if (System.Math.Abs(yImpulse) < 0.01f && xImpulse > 0.01f)
                return 0;
            float angle = 180;
            if (yImpulse > 0.01f && xImpulse > 0.01f ||
                yImpulse < -0.01f && xImpulse < -0.01f)
                angle = 45;
            if (yImpulse > 0.01f && xImpulse < -0.01f ||
                yImpulse < -0.01f && xImpulse > 0.01f)
                angle = 135;
            if (System.Math.Abs(yImpulse) > 0.01f && System.Math.Abs(xImpulse) < 0.01f)
            { 
                if (yImpulse > 0)
                    angle = 90;
                else
                    angle = -90;
            }
                return angle;
        }

        /// <summary>
        /// AddCharge sets this and Spend clears it when a finite weapon runs out; StartShooting
        /// does nothing while it is false.
        /// </summary>
        public bool IsActive { get; set; }


        /// <summary>
        /// Infinite weapons ignore added charge and keep their IsActive value.
        /// </summary>
        public void AddCharge(int charge)
        {
            if (IsInfiniteBullets) return;
            Charge += charge;
            IsActive = true;
        }

        /// <summary>
        /// FireGun overrides this with its own ammo check instead of IsActive.
        /// </summary>
        public virtual void StartShooting(int direction)
        {
            if (!IsActive) return;

            Sound.PlayClipAt(Clip, transform.position, true);
            Shoot(direction);
        }

        public void SetTransform(Transform transform)
        {
            CurrentTransform = transform;
        }

        public virtual void StopShooting()
        {
        }

        internal Vector2 GetPointPosition(Vector2 firePointPosition)
        {
            var heroObject = GameObject.FindGameObjectWithTag("Player");
            var heroController = heroObject.GetComponent<Player.HeroController>();


            var direction = heroController.FacingLeft ? -1 : 1;

            // The 3.5 x shift applies only when a Left or Right bit is set, and it follows facing.
            // The y shift is 2, or 3 with Up, or -2 with Down, which wins if both are set.
            // Example: point (10,5), facing left, aim Left gives (6.5,7).
            var xImpulse = (heroController.AimDirection & AimDirection.Left) == AimDirection.Left || (heroController.AimDirection & AimDirection.Right) == AimDirection.Right ? 3.5f : 0;

            var yImpulse = 2;
            if ((heroController.AimDirection & AimDirection.Up) == AimDirection.Up)
                yImpulse = 3;
            if ((heroController.AimDirection & AimDirection.Down) == AimDirection.Down)
                yImpulse = -2;

            return new Vector2(firePointPosition.x + xImpulse * direction, firePointPosition.y + yImpulse);
        }

        internal virtual void Spend()
        {
            // Looked up on first use, so a weapon needs no bar at creation.
            if (_weaponBar == null)
                _weaponBar = FindObjectOfType<weaponbar>();
            // Charge drops on every call, infinite weapons included; the bar is refreshed again
            // below from whichever weapon is current.
            Charge--;
            _weaponBar.SetBullets(Charge);

            var heroObject = GameObject.FindGameObjectWithTag("Player");
            // Read before any switch, so without a switch the bar below shows the current weapon's
            // values.
            var currentWeapon = heroObject.GetComponent<ItemsList>().CurrentWeapon;

            // Only the exact value 0 triggers the switch.
            if (Charge == 0 && !IsInfiniteBullets)
            {
                IsActive = false;
                // The current weapon stops before PrevCurrent changes it. PrevCurrent skips
                // weapons with no charge, so the emptied weapon is not picked again.
                heroObject.GetComponent<ItemsList>().CurrentWeapon.StopShooting();
                heroObject.GetComponent<ItemsList>().PrevCurrent();

                currentWeapon = heroObject.GetComponent<ItemsList>().CurrentWeapon;
                _weaponBar.SetCurrentWeapon(currentWeapon.CurrentType);
            }

            // The bar ends up showing the weapon now current: infinity for infinite ammo,
            // otherwise its Charge.
            if (currentWeapon.IsInfiniteBullets)
            {
                _weaponBar.SetBulletsToInfinity();
            }
            else
            {
                _weaponBar.SetBullets(currentWeapon.Charge);
            }
        }
    }
}
