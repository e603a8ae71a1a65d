/*
 * Moves the boss to the farthest FirePoint, turns it toward the player, and plays a shooting
 * animation whose progress comes back through StartFire, StopFire and ChangeAnimation.
 * _currentStage carries the sequence: FindThePlace, StayAndShoot, ShootProcess, then the stages
 * set by those three methods. StopShoot finally ends the action after a short delay. IsVulnerable
 * exposes two of these stages to other code.
 */
using Assets.Scripts.Enemy.Bosses.superman.Plugins;
using Assets.Scripts.Enemy.Shoots.FireArm;
using System.Linq;
using UnityEngine;
using Utils;

namespace Enemy.Bosses.superman.Plugins
{
    [RequireComponent(typeof(Rigidbody2D))]
    public class StayAndShootPlugin : Assets.Scripts.Enemy.BasePlugin
    {
        public static string ExtensionName = "Stay And Shoot Plugin";

        public GameObject LaserLeft;
        public GameObject LaserRight;
        public Animator Animator;
        public GameObject BlinkObject;

        private FirePoint _nextPoint;
        private const float MOVE_SPEED = 0.2f;

        private LazerShootStage _currentStage;
        private double _timer;
        private readonly double PAUSE_BEETWEEN_SHOOTS = 0.05;
        /// <summary>
        /// True for the single frame spent in StayAndShoot, and from StopFire until ChangeAnimation
        /// moves the stage on.
        /// </summary>
        public bool IsVulnerable => _currentStage == LazerShootStage.AnimationShootStop
                                    || _currentStage == LazerShootStage.StayAndShoot;

        public override void Execute()
        {
            // Calls made while paused or while a run is already in progress are ignored, so a
            // running sequence cannot be restarted midway.
            if (Pause.IsPaused)
            {
                return;
            }

            if (InAction)
            {
                return;
            }

            Debug.Log($"Plugin executed: {ExtensionName}");
            InAction = true;
            var points = FindObjectsOfType<FirePoint>();
            // First throws if the scene has no FirePoint.
            _nextPoint = points.OrderByDescending(c => Vector2.Distance(c.GetPosition(), transform.position)).First();

            //back always because he always was RIGHT ;-)
            if (_nextPoint.name == "RightPoint")
            {
                transform.rotation = new Quaternion(0, 180, 0, 0);
            }
            else
            {
                transform.rotation = Quaternion.identity;
            }

            _currentStage = LazerShootStage.FindThePlace;
        }

        private void Update()
        {
            if (!InAction)
            {
                return;
            }


            switch (_currentStage)
            {
                case LazerShootStage.FindThePlace:
                    var destination = new Vector2(_nextPoint.GetPosition().x, transform.position.y);
                    // Only x changes, by at most 0.2 units per frame, and the boss faces the way
                    // it walks.
                    transform.position = Vector2.MoveTowards(transform.position, destination, MOVE_SPEED);
                    RotateToPoint(destination);
                    // Within 1 unit of the point, the boss turns to face the player and stops
                    // walking.
                    if (Vector2.Distance(destination, transform.position) <= 1f)
                    {
                        RotateToPlayer();
                        _currentStage = LazerShootStage.StayAndShoot;
                    }

                    break;

                case LazerShootStage.StayAndShoot:
                    // Passes through for one frame before the shooting animation is requested.
                    _currentStage = LazerShootStage.ShootProcess;
                    break;

                case LazerShootStage.ShootProcess:
                    // Repeats every frame until StartFire moves the stage on, keeping the blink
                    // object on and setting the attack trigger again.
                    BlinkObject.SetActive(true);
                    Animator.SetInteger("AttackType", 2);
                    Animator.SetTrigger("Attack");
                    break;

                case LazerShootStage.AnimationStop:
                    // This runs on every frame while the state is AnimationStop; StopShoot is
                    // queued only once.
                    if (!IsInvoking(nameof(StopShoot)))
                    {
                        Invoke(nameof(StopShoot), 0.1f);
                    }
                    break;
            }
        }

        private void StopShoot()
        {
            InAction = false;
            BlinkObject.SetActive(false);
            Animator.SetInteger("AttackType", 0);
            Animator.ResetTrigger("Attack");
        }

        internal void StartFire()
        {
            // Changing the stage here stops ShootProcess from re-triggering the attack. ShootMany
            // is requested from the BossStayBlaster on this object or a parent.
            _currentStage = LazerShootStage.AnimationShootProcess;
            GetComponentInParent<BossStayBlaster>().ShootMany();
            Debug.Log("Fire:start");
        }

        internal void StopFire()
        {
            _currentStage = LazerShootStage.AnimationShootStop;
            Debug.Log("Fire:finish");
        }

        internal void ChangeAnimation()
        {
            _currentStage = LazerShootStage.AnimationStop;
            Debug.Log("Fire:ChangeAnimation");
        }

        private void RotateToPlayer()
        {
            var player = GameObject.FindGameObjectWithTag("Player");
            RotateTo(player.transform.position);
        }

        private void RotateToPoint(Vector2 destination)
        {
            RotateTo(destination);
        }

        /// <summary>
        /// Uses the identity rotation when the point is left of the boss and the flipped one when
        /// it is at or right of the boss, matching the RightPoint rule in Execute.
        /// </summary>
        private void RotateTo(Vector2 point)
        {
            if (point.x < transform.position.x)
            {
                transform.rotation = Quaternion.identity;
            }
            else
            {
                transform.rotation = new Quaternion(0, 180, 0, 0);
            }
        }
    }
}
