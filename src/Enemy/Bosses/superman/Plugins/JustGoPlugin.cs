/*
 * Holds two boss attack plugins. Execute starts each one, and Update plays it out frame by frame
 * while InAction is set. JustGoPlugin walks the boss horizontally to the farthest PatrolPoint and
 * may play a random voice clip. KamikazePlugin runs a state machine: rise high, follow a target
 * cross over the player, drop to the ground, raise every PlatformBehavior in the scene, then climb
 * back to StartBossPosition. Both end themselves by clearing InAction, and neither advances while
 * the game is paused.
 */
using Assets.Scripts.Enemy.Bosses.superman;
using Assets.Scripts.Enemy.Bosses.superman.Plugins;
using Assets.Scripts.Enemy.DecisionMaking;
using System;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Utils;
using Random = UnityEngine.Random;

namespace Enemy.Bosses.superman.Plugins
{
    [RequireComponent(typeof(Rigidbody2D))]
    public class JustGoPlugin : Assets.Scripts.Enemy.BasePlugin
    {
        public static string ExtensionName = "JustGo Plugin";

        private PatrolPoint _nextPoint;
        private const float MOVE_SPEED = 0.8f;

        public AudioClip[] _randomAudio;

        public override void Execute()
        {
            Debug.Log($"Plugin executed: {ExtensionName}");
            InAction = true;
            var player = GameObject.FindGameObjectWithTag("Player");
            var points = FindObjectsOfType<PatrolPoint>();
            // Picks the PatrolPoint farthest from the boss, so the walk crosses the arena. First
            // throws if the scene has no PatrolPoint.
            _nextPoint = points.OrderByDescending(c => Vector2.Distance(c.GetPosition(), transform.position)).First();
            if (_randomAudio.Length > 0)
            {
                var audio = _randomAudio[Random.Range(0, _randomAudio.Length)];
                if (audio)
                {
                    Sound.PlayClipAt(audio, gameObject.transform.position);
                }
            }

            //back always because he always was RIGHT ;-)
            if (_nextPoint.name == "RightPoint")
            {
                // The flipped rotation faces the boss toward a point named RightPoint; any other
                // point gets the default facing.
                transform.rotation = new Quaternion(0, 180, 0, 0);
            }
            else
            {
                transform.rotation = Quaternion.identity;
            }
        }

        private void Update()
        {
            if (Pause.IsPaused)
            {
                return;
            }
            
            if (!InAction)
            {
                return;
            }

            // Only x moves. The boss keeps its height and advances at most MOVE_SPEED units per
            // frame.
            var destination = new Vector2(_nextPoint.GetPosition().x, transform.position.y);
            transform.position = Vector2.MoveTowards(transform.position, destination, MOVE_SPEED);

            // The walk ends within 1 unit of the point, not exactly on it.
            if (Vector2.Distance(destination, transform.position) <= 1f)
            {
                InAction = false;
            }
        }
    }

    /// <summary>
    /// Each Execute restarts the dive from Prepare and resets the total timer. After that, the
    /// state moves only inside Update and through SetToFall.
    /// </summary>
    public class KamikazePlugin : Assets.Scripts.Enemy.BasePlugin
    {
        public static string ExtensionName = "Superman Kamikaze Plugin";

        private const float MOVE_SPEED = 2.5f;
        private const float MOVE_LEFT_SPEED = 1f;
        private const float MOVE_UP_SPEED = 3f;

        /// <summary>
        /// Seconds since Execute after which the boss drops even if it has not lined up on the
        /// player.
        /// </summary>
        private const float TOTAL_TIME_TO_KILL = 5f;
        /// <summary>
        /// Seconds the boss must stay lined up over the player, with the cross in danger, before it
        /// drops.
        /// </summary>
        private const float POSITION_TIME_TO_KILL = 1f;

        public Animator Animator;
        public GameObject Cross;

        private KamikazeStates _currentState;
        public ActivateDamage DamageCollider;
        public Transform StartBossPosition;

        public GameObject DustEffect;
        public GameObject DustPoint;
        public float DUST_DELTA;
        public Transform GroundCheck;
        private float groundRadius = 0.2f;
        public AudioClip fallSound;

        public LayerMask WhatIsGround;

        private Directions _direction;
        private float _totalTimer;
        private float _positionTimer;

        public override void Execute()
        {
            Debug.Log("Execute Kamikaze plugin activated");
            InAction = true;
            _currentState = KamikazeStates.Prepare;
            _totalTimer = 0;
        }

        private void Update()
        {
            if (Pause.IsPaused)
            {
                return;
            }
            
            // The total timer runs even while idle, but Execute zeroes it, so TOTAL_TIME_TO_KILL
            // is measured from the last Execute.
            _totalTimer += Time.deltaTime;
            if (!InAction)
            {
                return;
            }

            // Facing follows _direction, which FindHero updates each frame from the player's side.
            if (_direction == Directions.Left)
            {
                transform.rotation = new Quaternion(0, 180, 0, 0);
            }
                
            else
            {
                transform.rotation = Quaternion.identity;
            }

            var myRigidBody = GetComponent<Rigidbody2D>();


            switch (_currentState)
            {
                case KamikazeStates.Prepare:
                    // Rises straight up to y = 40 at 1 unit per frame, then shows the cross and
                    // starts tracking.
                    var destination = new Vector2(transform.position.x, 40);
                    transform.position = Vector2.MoveTowards(transform.position, destination, 1f);
                    if (Math.Abs(transform.position.y - 40) <= 0.1f)
                    {
                        _currentState = KamikazeStates.FindHero;
                        Cross.SetActive(true);
                    }

                    break;

                case KamikazeStates.FindHero:
                    var player = GameObject.FindGameObjectWithTag("Player");
                    var destination2 = new Vector2(Cross.transform.position.x, transform.position.y);
                    // Follows the cross horizontally at a third of MOVE_SPEED, about 0.83 units
                    // per frame.
                    transform.position = Vector2.MoveTowards(transform.position, destination2,
                        MOVE_SPEED / 3);

                    var crossView = Cross.GetComponent<Point>();

                    // A drop needs the player within 0.1 units of the boss on x and the cross's
                    // Point reporting Danger.
                    var canFall =
                        Math.Abs(player.transform.position.x - transform.position.x) <= 0.1f
                        && crossView.GetState() == PointStates.Danger;

                    var shouldGoTime = _totalTimer > TOTAL_TIME_TO_KILL;

                    // Once more than 5 s have passed since Execute, the cross is hidden and the
                    // drop is forced through ReadyToFall.
                    if (shouldGoTime)
                    {
                        Cross.SetActive(false);
                        _currentState = KamikazeStates.ReadyToFall;
                    }

                    // The timer grows only while the boss is lined up and resets on any frame that
                    // is not, so the boss must hold position for over 1 s in a row. Because the
                    // check comes before the increment, the drop starts the frame after the timer
                    // passes 1 s, overriding a ReadyToFall set above in that same frame.
                    if (canFall)
                    {
                        if (_positionTimer > POSITION_TIME_TO_KILL)
                        {
                            SetToFall();
                        }

                        _positionTimer += Time.deltaTime;
                    }
                    else
                    {
                        _positionTimer = 0;
                    }

                    // When the boss is left of the player, _direction becomes Left, which the
                    // facing code above turns into the flipped rotation.
                    if (transform.position.x < player.transform.position.x)
                    {
                        _direction = Directions.Left;
                    }
                    else
                    {
                        _direction = Directions.Right;
                    }

                    break;
                case KamikazeStates.ReadyToFall:
                    // The drop starts when the delayed SetToFall runs 0.3 s later and switches the
                    // state to Falling.
                    Invoke(nameof(SetToFall), 0.3f);
                    break;
                case KamikazeStates.Falling:
                    Debug.Log("Execute Kamikaze plugin activated: Falling");
                    // The fall sound starts once, on the first frame of the fall, while the body
                    // is still kinematic (the branch below turns it dynamic).
                    if (fallSound && myRigidBody.isKinematic)
                    {
                        Sound.PlayClipAt(fallSound, transform.position);
                    }

                    // The boss counts as landed when the ground probe touches WhatIsGround or the
                    // boss sinks below y = 10.
                    var isGrounded = Physics2D.OverlapCircle(GroundCheck.position, groundRadius, WhatIsGround);
                    if (isGrounded || gameObject.transform.position.y < 10)
                    {
                        Enemy.Utils.Shake.Do();
                        Animator.SetTrigger("Grounded");
                        DamageCollider.Shot();
                        // When the sequence plays after its 1 s delay, the dust is placed at
                        // DustPoint's x minus DUST_DELTA, keeping its own height. The dust is
                        // hidden again when the sequence completes.
                        DOTween.Sequence().SetAutoKill(true)
                            .OnPlay(() =>
                            {
                                DustEffect.transform.position = new Vector2(
                                    DustPoint.transform.position.x - DUST_DELTA,
                                    DustEffect.transform.position.y);
                                DustEffect.SetActive(true);
                            })
                            .SetDelay(1f)
                            .OnComplete(() => { DustEffect.SetActive(false); });
                        // After landing, every platform in the scene rises and the plugin heads
                        // back up.
                        _currentState = KamikazeStates.GoOutStart;
                        var platforms = FindObjectsOfType<Assets.Scripts.Enemy.Bosses.superman.Platform.PlatformBehavior>();
                        foreach (var platform in platforms)
                        {
                            platform.Up();
                        }
                    }
                    else
                    {
                        // Until the boss lands, it plays attack type 3 and hands the body to
                        // physics, so gravity pulls it down. This repeats every frame until
                        // landing.
                        Animator.SetInteger("AttackType", 3);
                        Animator.SetTrigger("Attack");
                        myRigidBody.isKinematic = false;
                        myRigidBody.bodyType = RigidbodyType2D.Dynamic;
                    }

                    break;
                case KamikazeStates.GoOutStart:
                    // A one-frame step that clears AttackType before the climb back.
                    Animator.SetInteger("AttackType", 0);
                    Debug.Log($"Execute Kamikaze plugin activated : GoOut");
                    _currentState = KamikazeStates.GoOut;
                    break;
                case KamikazeStates.GoOut:
                    Debug.Log($"Go to position: {StartBossPosition.position.y}");
                    var goTo = new Vector2(transform.position.x, StartBossPosition.position.y);
                    // Climbs 3 units per frame straight up to StartBossPosition's height.
                    transform.position =
                        Vector2.MoveTowards(transform.position, goTo, 3f);
                    if (Math.Abs(transform.position.y - goTo.y) < 0.03f)
                    {
                        // Ends the attack and puts the body back under script control with all
                        // motion cleared, so the next Prepare can move it by transform again.
                        InAction = false;
                        Debug.Log($"Go to position finish: {StartBossPosition.position.y}");
                        myRigidBody.isKinematic = true;
                        myRigidBody.angularVelocity = 0;
                        myRigidBody.velocity = Vector2.zero;
                        myRigidBody.bodyType = RigidbodyType2D.Kinematic;
                    }

                    break;
            }
        }

        /// <summary>
        /// Hides the cross and starts the drop. It is reached either from FindHero directly or
        /// through the delayed Invoke from ReadyToFall.
        /// </summary>
        private void SetToFall()
        {
            Cross.SetActive(false);
            _currentState = KamikazeStates.Falling;
        }
    }
}
