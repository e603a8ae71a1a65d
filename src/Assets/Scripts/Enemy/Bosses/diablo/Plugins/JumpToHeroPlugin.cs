/*
 * Runs a boss jump attack. Execute loads the positions of PointsToJump into a queue, and Update
 * launches one jump per dequeued point while no jump is in progress. Each jump is two DOTween
 * moves: up to JUMP_LEVEL, then down to a FLOOR_LEVEL landing point chosen from the player's
 * position. On the final landing, a linecast between AttackStart and AttackEnd that finds no
 * player sends the boss into Stuck's longer recovery. _inJump keeps Update from starting a new
 * jump until the previous one settles. InAction spans the whole attack, and Hit is reached from an
 * animation event to damage the player in range.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Player;
using UnityEngine;
using Utils;
using Debug = UnityEngine.Debug;
using Math = System.Math;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Enemy.Bosses.diablo.Plugins
{
    public class JumpToHeroPlugin : BasePlugin
    {
        public static string ExtensionName = "JumpToHERO Plugin";

        /// <summary>
        /// Seconds for the rising leg. DownTime is the falling leg, so one jump's travel takes 0.9
        /// + 0.1 = 1.0 s by default, before the 0.5 s landing pause.
        /// </summary>
        public float UpTime = 0.9f;
        public float DownTime = 0.1f;
        /// <summary>
        /// Landing height. The apex height below is 8 units above it (13.89716 - 5.89716).
        /// </summary>
        private const float FLOOR_LEVEL = 5.89716f;
        private const float JUMP_LEVEL = 13.89716f;
        public Animator Animator;
        public Transform GroundCheck;
        public GameObject[] PointsToJump;
        public int DamageAttack = 20;

        /// <summary>
        /// Remaining targets for the current attack. Execute refills it and each jump drains one
        /// point, in PointsToJump array order.
        /// </summary>
        private Queue<Vector2> _targets = new Queue<Vector2>();
        private Vector2 _nextPoint;
        private RaycastHit2D _playerInRange;

        public Transform AttackEnd;
        public Transform AttackStart;
        public float EdgeTimer = 0.85f;
        public AudioClip[] randomPhraseAudio;
        public AudioClip[] randomPhraseWeakAudio;
        public AudioClip groundedAudio;
        public AudioClip groundedStuckAudio;
        /// <summary>
        /// Set when the dequeued point is the final one. It decides whether a landing ends the
        /// action or, if the player is missed, triggers Stuck.
        /// </summary>
        private bool _lastJump = false;
        /// <summary>
        /// Set during Stuck's recovery so that the empty-queue completion in Jump cannot end the
        /// action early.
        /// </summary>
        private bool _stucked;
        private float _easeTimer;
        private Vector2 _getLandingPoint;
        /// <summary>
        /// True from the start of a jump until its landing pause or recovery finishes. Update
        /// launches nothing while it is set.
        /// </summary>
        private bool _inJump;

        public override void Execute()
        {
            // A repeat call mid-attack is ignored, so the queue is not replaced under a running
            // jump chain.
            if (InAction)
                return;
            // Clears flags and animator triggers left over from a previous run, such as a pending
            // Attack or Damage trigger.
            _lastJump = false;
            _stucked = false;
            Animator.SetInteger("AttackType", 0);
            Animator.ResetTrigger("Attack");
            Animator.ResetTrigger("Damage");
            Debug.Log($"Plugin executed: {ExtensionName}");

            InAction = true;
            // Positions are copied now, so moving the point objects later does not change this
            // attack's targets.
            List<Vector2> pointsToJump = PointsToJump.Select(c =>
                new Vector2
                {
                    x = c.gameObject.transform.position.x,
                    y = c.gameObject.transform.position.y
                }).ToList();

            _targets = new Queue<Vector2>(pointsToJump);
            // An empty phrase array is skipped, and a null entry plays nothing.
            if (randomPhraseAudio.Length > 0)
            {
                var randomPhrase = randomPhraseAudio[Random.Range(0, randomPhraseAudio.Length)];
                if (randomPhrase)
                    global::Utils.Sound.PlayClipAt(randomPhrase, gameObject.transform.position);
            }
        }

        private void Update()
        {
            // Waits for the current jump, landing pause or recovery to clear _inJump before the
            // next jump.
            if (_inJump)
                return;

            if (!InAction)
                return;

            Jump(_targets);
        }

        public void Jump(Queue<Vector2> targetsQueue)
        {
            _inJump = true;
            Debug.Log("Jump" + targetsQueue.Count);
            var targetHero = GameObject.FindGameObjectWithTag("Player");
            // With three points, Update's calls see counts 3, 2 and 1. The third sets _lastJump,
            // and its landing ends the action, so the empty branch below is reached from Update
            // only when the queue starts empty.
            if (targetsQueue.Count == 1)
                _lastJump = true;

            if (targetsQueue.Count == 0)
            {
                // Empty queue: waits 1 s, then ends the action unless Stuck is recovering. _inJump
                // stays true meanwhile, which stops Update from re-entering.
                DOTween.Sequence().SetAutoKill(true).
                    SetDelay(1).OnComplete(() =>
                    {
                        if (_stucked)
                            return;
                        Animator.SetInteger("AttackType", 0);
                        Animator.ResetTrigger("Attack");
                        InAction = false;
                        _inJump = false;
                    });
                return;
            }

            // Because TurnToHero runs first, the facing test in GetJumpPoint passes unless the
            // player's x equals the boss's x, which is the only case where this point's x is used.
            _nextPoint = targetsQueue.Dequeue();

            TurnToHero();

            // Airborne: the animator leaves the grounded state and the shadow stays hidden until
            // landing.
            Animator.SetBool("IsGrounded", false);
            Shadow.SetActive(false);
            // Both points are fixed from the player's current position, so a player who moves
            // during the rise is not followed.
            var landingPoint = GetLandingPoint(targetHero.transform.position, _nextPoint);
            var jumpPoint = GetJumpPoint(targetHero.transform.position, _nextPoint);

            _easeTimer = 0f;

            // Rising leg with jump power 5 over UpTime. Its completion chains the falling leg.
            gameObject.transform.DOJump(jumpPoint, 5, 0, UpTime).SetEase(Ease.Flash)
                .OnComplete(() =>
                {
                    JumpDown(landingPoint);
                });
        }

        private void JumpDown(Vector3 landingPoint)
        {
            // Falling leg with zero jump power, so it is a straight eased move onto the landing
            // point.
            gameObject.transform.DOJump(landingPoint, 0, 0, DownTime).SetEase(Ease.InQuad)
                .OnComplete(() =>
                {
                    Shadow.SetActive(true);
                    Debug.Log("HellBoss Jump Stop");
                    _playerInRange = Physics2D.Linecast(AttackStart.position, AttackEnd.position,
                        1 << LayerMask.NameToLayer("player"));
                    // Only the final landing can get stuck; earlier misses simply continue.
                    // Returning here leaves _inJump true until Stuck clears it.
                    if (_lastJump && !_playerInRange)
                    {
                        Stuck();
                        if (groundedStuckAudio)
                            global::Utils.Sound.PlayClipAt(groundedStuckAudio, transform.position);
                        return;
                    }

                    if (groundedAudio)
                        global::Utils.Sound.PlayClipAt(groundedAudio, transform.position);
                    Animator.SetBool("IsGrounded", true);
                    // A half-second pause before the next jump. On the last jump it also ends the
                    // attack.
                    DOTween.Sequence().SetAutoKill(true)
                        .SetDelay(0.5f)
                        .OnComplete(() =>
                        {
                            if (_lastJump)
                                InAction = false;
                            _inJump = false;
                            if (Animator)
                                Animator.SetBool("IsGrounded", true);
                        });
                });
        }

        private Vector3 GetJumpPoint(Vector3 heroPosition, Vector2 nextPoint)
        {
            if ((IsLeftFacing() && heroPosition.x < transform.position.x) ||
                (!IsLeftFacing() && heroPosition.x > transform.position.x))
            {
                // The apex sits 80% of the x distance toward the player. Example: boss at x=10,
                // player at x=0, facing left gives scale 10 and apex x = 10 - 8 = 2.
                var scale = Math.Abs(transform.position.x > heroPosition.x
                    ? transform.position.x - heroPosition.x
                    : heroPosition.x - transform.position.x);
                var posX = transform.position.x + ((IsLeftFacing() ? -scale : scale) * 0.8f);
                _getLandingPoint = new Vector2(posX, JUMP_LEVEL);
                return _getLandingPoint;
            }

            return new Vector2(nextPoint.x, JUMP_LEVEL);
        }

        private Vector3 GetLandingPoint(Vector3 heroPosition, Vector2 nextPoint)
        {
            if ((IsLeftFacing() && heroPosition.x < transform.position.x) ||
                (!IsLeftFacing() && heroPosition.x > transform.position.x))
            {
                // Lands 2 units short of the player on the boss's side. Facing left, with the
                // player on the left, it lands at player x + 2; facing right, at player x - 2.
                var scale = IsLeftFacing() ? 2 : -2;
                _getLandingPoint = new Vector2(heroPosition.x + scale, FLOOR_LEVEL);
                return _getLandingPoint;
            }

            // Otherwise lands directly on the player's x.
            return new Vector2(heroPosition.x, FLOOR_LEVEL);
        }


        /// <summary>
        /// The facing rule matches TurnToHero: the identity reads as left, and the y=180 one
        /// reads as right.
        /// </summary>
        private bool IsLeftFacing()
        {
            return Math.Abs(transform.rotation.y) < 0.1f;
        }

        private void TurnToHero()
        {
            var targetHero = GameObject.FindGameObjectWithTag("Player");

            // Identity when the player is strictly left of the boss, otherwise the y=180 rotation,
            // including when the x values are equal.
            transform.rotation = targetHero.transform.position.x < gameObject.transform.position.x
                ? Quaternion.identity
                : new Quaternion(0, 180, 0, 0);
        }

        private void Stuck()
        {
            // Set first so that a pending empty-queue completion in Jump cannot end the action
            // during recovery.
            _stucked = true;
            if (randomPhraseWeakAudio.Length > 0)
            {
                var randomPhrase = randomPhraseWeakAudio[Random.Range(0, randomPhraseWeakAudio.Length)];
                if (randomPhrase)
                    global::Utils.Sound.PlayClipAt(randomPhrase, gameObject.transform.position);
            }
            Animator.SetInteger("AttackType", 0);
            Animator.ResetTrigger("Attack");
            Animator.SetTrigger("JumpAttack");
            // Recovery holds JumpAttack for 3 s, then switches to AxeDefault for 2 s more before
            // clearing flags. About 5 s pass before Execute is accepted again.
            DOTween.Sequence().SetAutoKill(true)
                .SetDelay(3)
                .OnComplete(() =>
                {
                    Animator.SetBool("IsGrounded", true);
                    Animator.SetTrigger("AxeDefault");
                    Animator.ResetTrigger("JumpAttack");

                    DOTween.Sequence().SetAutoKill(true)
                        .SetDelay(2)
                        .OnComplete(() =>
                        {
                            _stucked = false;
                            _inJump = false;
                            InAction = false;
                            Animator.ResetTrigger("AxeDefault");
                        });
                });
        }

        public void Hit()
        {
            var targetHero = GameObject.FindGameObjectWithTag("Player");
            // Damage applies only if the linecast finds the player at the moment of the animation
            // event. It also overwrites the _playerInRange value from the landing.
            _playerInRange = Physics2D.Linecast(AttackStart.position, AttackEnd.position,
                1 << LayerMask.NameToLayer("player"));
            if (!_playerInRange)
                return;
            // Damage goes to the Player-tagged object's PlayerHealth, not to whatever the linecast
            // hit.
            PlayerHealth playerHealth =
                targetHero.GetComponent<PlayerHealth>();
            playerHealth.TakeDamage(DamageAttack);
        }
    }
}
