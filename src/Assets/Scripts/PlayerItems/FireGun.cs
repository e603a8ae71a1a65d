/*
 * Flamethrower weapon; no bullet or flash prefab is spawned. While firing continues, Shoot keeps
 * the left or right flame particle system playing beside the hero. It also switches on the hero's
 * FlamegunArea damage trigger, reshapes its collider, and spends one charge per TimeBeforeSpend
 * seconds of accumulated frame time. StopShooting halts both particle systems and switches the
 * area off. The flame objects are found by tag and the hero by the Player tag on every call, so
 * all of them must exist in the scene.
 */
using PlayerItems;
using Player;
using UnityEngine;
using DG.Tweening;

namespace Assets.Scripts.PlayerItems
{
    public class FireGun : BaseWeapon
    {
        /// <summary>
        /// Seconds of frame time gathered since the last Spend; reset to zero after each spend.
        /// </summary>
        private float _timer = 0;

        /// <summary>
        /// Seconds of accumulated frame time per spent charge.
        /// </summary>
        public int TimeBeforeSpend = 1;
        /// <summary>
        /// Collider lengths along x: MIN_SIZE right after lighting, MAX_SIZE minus twice the run
        /// offset after the delay.
        /// </summary>
        private const float MAX_SIZE = 19.5f;
        private const float MIN_SIZE = 9.0f;


        public FireGun()
        {
        }

        public AudioClip BodyClip;

        public override string Name
        {
            get { return "FireGun"; }
        }

        private HeroController heroController;

        public override float Pause
        {
            get { return 0.0f; }
        }

        public override float FlashLifeTime
        {
            get { return 0.0f; }
        }


        /// <summary>
        /// Uses a direct ammo check in place of the base IsActive check, so an empty flamethrower
        /// does nothing unless its ammo is infinite. Both clips start after Shoot on every call.
        /// </summary>
        public override void StartShooting(int direction)
        {
            if (Charge <= 0 && !IsInfiniteBullets)
                return;

            Shoot(direction);
            global::Utils.Sound.PlayClipAt(Clip, transform.position, true);
            global::Utils.Sound.PlayClipAt(BodyClip, transform.position, true);
        }

        protected override void Shoot(int direction)
        {
            if (Charge == 0)
                return;

            var heroObject = GameObject.FindGameObjectWithTag("Player");
            var heroShoot = heroObject.GetComponent<PlayerShoot>();
            var heroController = heroObject.GetComponent<HeroController>();

            var rightFlame = GameObject.FindGameObjectWithTag("flameParticle");
            var leftFlame = GameObject.FindGameObjectWithTag("flameParticleLeft");

            var rightFlameParticle = rightFlame.GetComponent<ParticleSystem>();
            var leftFlameParticle = leftFlame.GetComponent<ParticleSystem>();

            // If either flame object lacks a ParticleSystem, the shot is dropped before any charge
            // is spent.
            if (!rightFlameParticle || !leftFlameParticle) return;

            // Any direction other than -1 counts as right, and only one side plays at a time.
            if (direction != -1)
            {
                leftFlameParticle.Stop();
                if (!rightFlameParticle.isPlaying)
                    rightFlameParticle.Play();
            }
            else
            {
                rightFlameParticle.Stop();
                if (!leftFlameParticle.isPlaying)
                    leftFlameParticle.Play();
            }

            // Frame time is added on each call. Example: with TimeBeforeSpend 1 and one call per
            // frame at 60 fps, about 60 calls pass before Spend runs once.
            _timer += Time.deltaTime;

            if (_timer >= TimeBeforeSpend)
            {
                Spend();
                _timer = 0;
            }

            // The run offset shifts both flame positions and shortens the full-length collider:
            // with dimension 0.5 its far edge is 19.5 - 1 = 18.5.
            var dimension = heroController.GetRunDimension();

            // Crouching lowers both flames by 0.6 and draws them slightly closer in along x.
            if (!heroController.IsSit)
            {
                var flamePosition = new Vector2(CurrentTransform.position.x + 7.7f + dimension,
                    CurrentTransform.position.y + 3.2f);
                rightFlame.transform.position = flamePosition;

                var leftflamePosition = new Vector2(CurrentTransform.position.x - 7.6f + dimension,
                    CurrentTransform.position.y + 3.45f);
                leftFlame.transform.position = leftflamePosition;
            }
            else
            {
                var flamePosition = new Vector2(CurrentTransform.position.x + 7.4f + dimension,
                    CurrentTransform.position.y + 2.6f);
                rightFlame.transform.position = flamePosition;

                var leftflamePosition = new Vector2(CurrentTransform.position.x - 7.4f + dimension,
                    CurrentTransform.position.y + 2.85f);
                leftFlame.transform.position = leftflamePosition;
            }

            var lighting = !heroShoot.FlamegunArea.activeSelf;
            heroShoot.FlamegunArea.SetActive(true);

            // The short MIN_SIZE path is applied when the flame lights (the area was off), and the
            // full length only after 0.3 s, so the reach grows after the trigger is pressed.
            if (lighting) heroShoot.FlamegunArea.GetComponent<PolygonCollider2D>().SetPath(0, new Vector2[]
            {
                new Vector2(0.0f, 1.0f),
                new Vector2(0.9f, 0.3f),
                new Vector2(0.9f, -0.3f),
                new Vector2(MIN_SIZE, -0.3f),
                new Vector2(MIN_SIZE, 3.8f),
            });
            // A new sequence starts on every call, so while firing continues each one sets the
            // full-length path 0.3 s after its own call.
            DOTween.Sequence()
                .SetAutoKill()
                .SetDelay(0.3f)
                .OnComplete(() =>
                {
                    heroShoot.FlamegunArea.GetComponent<PolygonCollider2D>().SetPath(0, new Vector2[]
                    {
                        new Vector2(0.0f, 1.0f),
                        new Vector2(0.9f, 0.3f),
                        new Vector2(0.9f, -0.3f),
                        new Vector2(MAX_SIZE - dimension * 2, -0.3f),
                        new Vector2(MAX_SIZE - dimension * 2, 3.8f),
                    });
                });
        }

        /// <summary>
        /// Reverses what Shoot switched on. Like Shoot, it returns early and leaves the area
        /// untouched if a flame ParticleSystem is missing.
        /// </summary>
        public override void StopShooting()
        {
            var heroObject = GameObject.FindGameObjectWithTag("Player");
            var heroShoot = heroObject.GetComponent<PlayerShoot>();
           
            var rightFlame = GameObject.FindGameObjectWithTag("flameParticle");
            var leftFlame = GameObject.FindGameObjectWithTag("flameParticleLeft");

            var rightFlameParticle = rightFlame.GetComponent<ParticleSystem>();
            var leftFlameParticle = leftFlame.GetComponent<ParticleSystem>();
         
            if (!rightFlameParticle || !leftFlameParticle) return;

            rightFlameParticle.Stop();
            leftFlameParticle.Stop();

            heroShoot.FlamegunArea.SetActive(false);
        }

        public override WeaponType CurrentType
        {
            get { return WeaponType.Firegun; }
        }
    }
}
