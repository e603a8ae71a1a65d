/*
 * Movement base that Chasing, EnemyFly and FlyingLevelGull derive from. Start optionally turns the
 * enemy around and flips its Spine skeleton. It also randomises animator speed and MoveSpeed,
 * zeroes speed for staying enemies and picks a random sorting order. Update records whether the
 * enemy is right of the player. With a GroundCheck it refreshes IsGrounded from a 0.2-radius
 * overlap and passes it to the child Animator. LetsDie and IsInDangerous serve derived classes.
 */
using Enemy.DecisionMaking;
using Spine.Unity;
using UnityEngine;

namespace Assets.Scripts.Enemy
{
    public class Movement : MonoBehaviour, Assets.Scripts.Interfaces.IMovement
    {
        protected bool _facingLeft;

        public float MoveSpeed = 4f;
        public bool RandomizeSpeed = true;

        public LayerMask WhatIsGround;
        public Transform GroundCheck;
        public bool IsGrounded;
        public bool RotateOnStart;
        public bool HasSpeed;
        public Animator Animator;
        public bool IsStaying;

        Animator _animator;

        float groundRadius = 0.2f;

        public bool FacingLeft
        {
            get { return _facingLeft; }
        }


        void Start()
        {
            if (RotateOnStart)
            {
                transform.Rotate(new Vector2(0, 180));
                if (GetComponent<SkeletonUtility>())
                {
                    GetComponent<SkeletonUtility>().skeletonAnimation.Skeleton.FlipX = true;
                }
            }

            _animator = GetComponentInChildren<Animator>();

            // Playback speed falls between 0.7 and 1.1, so instances animate slightly out of step.
            _animator.speed = Random.Range(0.7f, 1.1f);

            if (MoveSpeed > 0)
            {
                // A MoveSpeed of 4 becomes a value between 3 and 5. Zero or negative speeds are
                // left as they are.
                MoveSpeed = MoveSpeed + (RandomizeSpeed ? UnityEngine.Random.Range(-1f, 1f) : 0);
            }

            if (IsStaying)
            {
                // Applied after the randomising, so a staying enemy always ends with speed 0.
                MoveSpeed = 0;
            }

            var renderer = GetComponentInChildren<Renderer>();
            // The random sorting order, between 20 and 99, sets which overlapping enemy draws on
            // top.
            renderer.sortingOrder = Random.Range(20, 100);
        }

        public void Update()
        {
            var player = GameObject.FindGameObjectWithTag("Player").transform;
            // Enemy at x 8 and player at x 5 gives true.
            _facingLeft = transform.position.x - player.position.x > 0;

            if (!GroundCheck)
            {
                return;
            }

            IsGrounded = Physics2D.OverlapCircle(GroundCheck.position, groundRadius, WhatIsGround);
            _animator.SetBool("IsGrounded", IsGrounded);
        }

        public virtual void LetsDie()
        {
            enabled = false;
        }

        protected bool IsInDangerous()
        {
            var fireIndicator = GetComponentInChildren<FireIndicator>();
            var wallIndicator = GetComponentInChildren<WallIndicator>();

            // && binds tighter than ||, so the result is true when either indicator exists and
            // reports danger.
            return fireIndicator != null && fireIndicator.IsInDanger ||
                    wallIndicator != null && wallIndicator.IsInDanger;
        }
    }
}
