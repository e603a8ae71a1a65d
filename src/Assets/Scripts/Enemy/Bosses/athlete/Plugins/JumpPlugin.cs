/*
 * Makes the boss jump toward the player and then slam down faster. Execute plays a sound, sets the
 * Autopilot's jumping flag, and sets a launch velocity from the horizontal distance to the player
 * at a fixed 50-degree angle. FixedUpdate waits until the body rises above MaxHeight while the
 * animator's JumpState is 0. It then nearly stops the body, lowers gravity and schedules
 * HighestPoint half a second later. HighestPoint sets JumpState to 1 and triples the vertical
 * speed. _highestCalled is cleared only in Execute, so the apex step runs at most once per jump.
 */
using System;
using Assets.Scripts.Enemy;
using UnityEngine;
using Utils;

namespace Assets.Scripts.Enemy.Bosses.athlete.Plugins
{
    public class JumpPlugin : BasePlugin
    {
        public static string ExtensionName = "Boss Jump Plugin";

        public float coeff = 2f;
        public float GravityMinimum = 1.0f;
        /// <summary>
        /// World-space y threshold checked in FixedUpdate.
        /// </summary>
        public float MaxHeight = -19f;
        public float GravityScale = 1.0f;
        public float ImpactRadius = 10f;

        public LayerMask layerWhereGroundIs;
        public AudioClip jumpAttackAudio;
		
        internal bool IsExecuting = false;

        private Animator _animator;
        private Rigidbody2D _rigidBody;
        private Spine.Unity.SkeletonUtility _skeletonUtility;
        private float _groundCheckRadius = 0.5f;
        private bool _highestCalled = false;

        void Start()
        {
            _animator = GetComponent<Animator>();
            _rigidBody = GetComponent<Rigidbody2D>();
            _skeletonUtility = GetComponent<Spine.Unity.SkeletonUtility>();
            // The field's starting value of 0.5 acts as the fallback that GetDistanceToTheGround
            // returns when its raycast hits nothing.
            _groundCheckRadius = GetDistanceToTheGround(_rigidBody);
        }

        public float GetDistanceToTheGround(Rigidbody2D rigidBody)
        {
            RaycastHit2D hit = Physics2D.Raycast(rigidBody.position, Vector2.down, float.MaxValue, layerWhereGroundIs);
            var distance = _groundCheckRadius;
            if (hit.collider != null)
            {
                // Measures to the hit collider's transform position, not to the raycast hit point.
                distance = Vector2.Distance(rigidBody.position, hit.collider.transform.position);
            }
            return distance;
        }

        void FixedUpdate()
        {
            if (_rigidBody.position.y > MaxHeight && _animator.GetInteger("JumpState") == 0 && !_highestCalled)
            {
                _highestCalled = true;
                Debug.Log(_rigidBody.position.y);
                _rigidBody.gravityScale = GravityMinimum;
                // Keeps 5% of the horizontal speed and sets a small upward speed of 1, so the boss
                // hangs briefly at the top.
                _rigidBody.velocity = new Vector2(_rigidBody.velocity.x * .05f, 1f);
                Invoke("HighestPoint", 0.5f);
            }
        }

        public override void Execute()
        {
            playSoundRandomizer(jumpAttackAudio);
            _highestCalled = false;
            GetComponent<Autopilot>().IsExecutingJumping = true;
			
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            var playerX = player.transform.position.x;
            var MyX = _rigidBody.position.x;
            var xDifference = MyX - playerX;
            var ShootVelx = xDifference /0.9f;
            var Angle = 50; 
            double Rads = (Math.PI * Angle) / 180.0;
            // Example: boss at x 10 and player at x 1 give xDifference 9 and ShootVelx 10. With
            // gravityScale 1, that is -10 × sin 50° × 5 ≈ -38.3, toward the player.
            float ShootingXVelocity = -ShootVelx * _rigidBody.gravityScale * (float)(Math.Sin(Rads)) * 5f;
            // With gravity y at -9.81 and gravityScale 1, this gives 9.81 × cos 50° × 5 ≈ 31.5
            // upward.
            float ShootingYVelocity = -Physics2D.gravity.y * _rigidBody.gravityScale * (float)(Math.Cos(Rads)) *5f;

            // If the launch points away from where the boss faces, horizontal speed is dropped and
            // the boss jumps straight up.
            if (ShootingXVelocity > 0 && FacingLeft || ShootingXVelocity < 0 && !FacingLeft)
            {
                ShootingXVelocity = 0;
            }
            _rigidBody.velocity = new Vector2(ShootingXVelocity, ShootingYVelocity);
        }

        private void playSoundRandomizer(AudioClip sound)
        {
            // Range(0, 1f) above 0.4 gives roughly a 60% chance to play the clip.
            bool random = (UnityEngine.Random.Range(0, 1f) > 0.4f);
            if (random)
            {
                Sound.PlayClipAt(sound, transform.position, true);
            }
        }
		
        /// <summary>
        /// Read from the AthleteAI component on every access.
        /// </summary>
        public bool FacingLeft => GetComponent<AthleteAI>().FacingLeft;

        private void HighestPoint()
        {
            _highestCalled = true;
            _animator.SetInteger("JumpState", 1);
            var end = new Vector2(_rigidBody.position.x + ImpactRadius * (FacingLeft ? -1 : 1), 0);
            Debug.DrawLine(_rigidBody.position, end, Color.cyan);

            MoreGravity();
            Debug.Log("Velocity: " + _rigidBody.velocity);
            Debug.Log(_animator.GetInteger("JumpState"));
        }

        private void MoreGravity()
        {
            // Keeps horizontal speed and multiplies the current vertical speed by 3.
            _rigidBody.velocity = new Vector2(_rigidBody.velocity.x ,_rigidBody.velocity.y * 3f);
            Debug.Log("Velocity: " + _rigidBody.velocity);
        }
        public void SetNormalGravityScale()
        {
            _rigidBody.gravityScale = GravityScale;
        }
    }
}
