/*
 * A spin-up weapon: a StartShooting call made while Paused plays startSound and, 0.5 s later,
 * switches to Shooting; only calls made in Shooting play Clip and fire. Each shot spawns Bullet
 * beside the hero and calls Spend. It also lets the sleeve base schedule a casing, and sets the
 * hero animator's MinigunState. That value is 0 on stop, 1 once spun up and 2 after each shot.
 */
using Player;
using PlayerItems;
using UnityEngine;
using Utils;

namespace Assets.Scripts.PlayerItems
{
    public class MachineGun : SleeveBaseWeapon {

        public AudioClip startSound;

        private ShootState _state;
        private GameObject _hero;
        private Animator _heroAnimator;

        public MachineGun()
        {
            // Starts with no charge, so StartShooting returns at once until Charge is above zero.
            IsInfiniteBullets = false;
            Charge = 0;
        }

        public override string Name{
            get { return "MachineGun"; }
        }

        public override void StartShooting (int direction)
        {
            // Empty and not infinite: no sound, no state change and no spin-up.
            if ((Charge <= 0) && (!IsInfiniteBullets))
            {
                return;
            }

            if (_state == ShootState.Paused)
            {
                // Each call made while still Paused schedules another spin-up; StopShooting's
                // CancelInvoke drops all of them by name.
                Invoke("SetStateShooting", 0.5f);
                Sound.PlayClipAt(startSound, transform.position);
            }
            else
            {
                Sound.PlayClipAt(Clip, transform.position);
                Shoot(direction);
            }

            Debug.Log("StartShooting" + _state);

        }

        private void Shoot(int direction){

            // With direction 1 a standing hero gets the bullet 1.8 right of CurrentTransform and
            // 0.1 below it; sitting lowers it to 0.7 below, and direction -1 mirrors x.
            float posRifle = direction*1.8f;

            HeroController hero = FindObjectOfType<HeroController>();
            float sitOffset = -0.1f;

            if (hero.IsSit)
            {
                sitOffset = -0.7f;
            }

            var bulletPosition = new Vector2(CurrentTransform.position.x+posRifle,
                                             CurrentTransform.position.y+sitOffset);

            Vector2 point = GetPointPosition(bulletPosition);
            Instantiate(Bullet, point, Quaternion.identity);

            Spend();
            // Schedules the sleeve casing 0.3 s later through SleeveBaseWeapon.
            base.Shoot(direction);

            GameObject heroObject = GameObject.FindGameObjectWithTag("Player");
            heroObject.GetComponentInChildren<Animator>().SetInteger("MinigunState", 2);


        }

        void SetStateShooting()
        {
            _state = ShootState.Shooting;
            Debug.Log("StartShooting");
            GameObject hero = GameObject.FindGameObjectWithTag("Player");
            hero.GetComponentInChildren<Animator>().SetInteger("MinigunState", 1);

        }

        /// <summary>
        /// Returns to Paused and drops a pending spin-up, so the next StartShooting spins up again.
        /// </summary>
        public override void StopShooting()
        {
            _state = ShootState.Paused;
            CancelInvoke("SetStateShooting");
            GameObject hero = GameObject.FindGameObjectWithTag("Player");
            hero.GetComponentInChildren<Animator>().SetInteger("MinigunState", 0);
            Debug.Log("Paused");
        }

        public override float Pause{
            get { return 0.1f; }
        }

        public override float FlashLifeTime{
            get { return 0.2f; }
        }

        public override WeaponType CurrentType{
            get { return WeaponType.Machinegun; }
        }
    }
}
