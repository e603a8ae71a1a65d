/*
 * Makes a ground enemy hop over obstacles. Each frame it linecasts from SightStart to SightToJump
 * against the "main" layer. When that line hits, the enemy is grounded and timeBetweenJump has
 * passed, it sets the parent rigidbody's velocity toward SightToJump. A second line to CannotJump
 * cancels the jump when the obstacle reaches that high. Grounding is also sent to the Animator and
 * drives the inherited SwitchShadow.
 */
using Assets.Scripts.Enemy;
using Assets.Scripts.Utils;
using Enemy;
using UnityEngine;
using Assets.Scripts.Base;

namespace Assets.Scripts.Enemy
{
    [RequireComponent(typeof(Animator))]
    public class JumpAI : TimerAction
    {
        public float timeBetweenJump = 0.5f;
        public Transform SightStart;
        public Transform SightToJump;
        public Transform CannotJump;
        public Animator Animator;

        public Transform GroundCheck;
        public LayerMask WhatIsGround;

        private float _timer;
        float groundRadius = 0.2f;


        // Update is called once per frame
        void Update()
        {
            Debug.DrawLine(SightStart.position, SightToJump.position, Color.red);
            Debug.DrawLine(SightStart.position, CannotJump.position, Color.blue);

            // Cast before the GroundCheck test, so the line is computed even on frames that return
            // early.
            var hitJump = Physics2D.Linecast(SightStart.position, SightToJump.position,
                1 << LayerMask.NameToLayer("main"));

            if (!GroundCheck)
            {
                return;
            }

            // The timer keeps growing while the other conditions fail, so a jump can happen on the
            // first frame they all hold.
            _timer += Time.deltaTime;
            bool isGrounded = Physics2D.OverlapCircle(GroundCheck.position, groundRadius, WhatIsGround);

            if (_timer >= timeBetweenJump && hitJump && isGrounded)
            {
                // Reset even when the jump is cancelled, so a blocked enemy waits another
                // timeBetweenJump before trying again.
                _timer = 0f;
                var hitCannotJump = Physics2D.Linecast(SightStart.position, CannotJump.position,
                    1 << LayerMask.NameToLayer("main"));

                if (hitCannotJump)
                {
                    Debug.Log(string.Format("Too high for jumping for gameObject: {0}", gameObject.transform.parent.name));
                    return;
                }

                // The jump follows the sight line's direction. Velocity (±3, 15) gives a steep
                // hop.
                int direction = SightStart.position.x < SightToJump.position.x ? 1 : -1;
                SwitchShadow(true, GroundCheck, groundRadius);
                GetComponentInParent<Rigidbody2D>().velocity = new Vector2(direction * 3, 15f);
            }

            // IsGrounded is set only on animators that declare that parameter.
            if (Animator && AnimatorHelper.ContainsParam(Animator, "IsGrounded"))
            {
                Animator.SetBool("IsGrounded", isGrounded);
            }

            SwitchShadow(false, GroundCheck, groundRadius);
        }
    }
}
