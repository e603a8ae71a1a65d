/*
 * Keeps this enemy within a distance band around the player, approaching when it is farther than
 * MaxDist, retreating when closer than MinDist and standing still in between. Each frame it looks
 * up the Player-tagged object and refreshes the spotted flag from IsInDangerous. It then moves the
 * enemy, sets the animator "Speed" parameter and turns the enemy to its facing side by setting the
 * Y rotation to 180 or 0. SetStateAttack and SetStateChasing switch a state machine, and while
 * Attack is current the whole Update is skipped, including base.Update.
 */
using Assets.Scripts.Base;
using Assets.Scripts.Enemy.Fire;
using UnityEngine;

namespace Assets.Scripts.Enemy
{
    public class PitcherChase : Movement, global::Enemy.IWithDirection
    {
        private Transform playerTransform;

        private float _timer;
        public Transform sightStart;
        public Transform sightEnd;

        public float MaxDist = 13f;
        public float MinDist = 5f;

        /// <summary>
        /// Overwritten every non-attack frame by Raycasting, so the initial true only matters
        /// before the first Update.
        /// </summary>
        public bool spotted = true;

        StateMachine<AttackState> _states = new StateMachine<AttackState>();

        // Update is called once per frame
        void Update()
        {
            // Returning here also skips the player lookup and base.Update, so the enemy stays
            // frozen until SetStateChasing is called.
            if (_states.CurrentState == AttackState.Attack)
            {
                return;
            }
            // The player is searched for by tag on every frame rather than once.
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            playerTransform = player.transform;

            Raycasting();
            Behaviours();

            base.Update();
        }

        private void Raycasting()
        {
            Debug.DrawLine(sightStart.position, sightEnd.position, Color.green);
            // Taken together, the branches leave spotted equal to the opposite of IsInDangerous().
            if (IsInDangerous())
            {
                spotted = false;
                return;
            }

            if (spotted)
                return;

            spotted = true;
        }

        public void SetStateAttack()
        {
            _states.InOut(AttackState.Attack);
        }

        public void SetStateChasing()
        {
            _states.InOut(AttackState.Chasing);
        }

        void Behaviours()
        {
            // An unspotted, disabled or staying enemy has its animation speed set to zero and does
            // not move.
            if (!spotted || !enabled || IsStaying)
            {
                Animator.SetFloat("Speed", 0);
                return;
            }
            float distance = Vector3.Distance(transform.position, playerTransform.position);
            // With the defaults MaxDist 13 and MinDist 5, a distance of 20 approaches, 3 retreats
            // and 8 holds position.
            if (distance > MaxDist && IsStaying == false)
            {
                // Speed is raised only from below 1, so a value already set is left unchanged.
                if (Animator.GetFloat("Speed") < 1)
                {
                    Animator.SetFloat("Speed", MoveSpeed);
                }
                if (FacingLeft)
                {
                    transform.eulerAngles = new Vector2(0, 180);
                }
                else
                {
                    transform.eulerAngles = new Vector2(0, 0);
                }
                // Moves straight toward the player on both axes by at most MoveSpeed * deltaTime,
                // without overshooting.
                transform.position = Vector2.MoveTowards(transform.position, playerTransform.position, MoveSpeed * Time.deltaTime);
            }
            else if (distance < MinDist & IsStaying == false)
            {
                if (Animator.GetFloat("Speed") < 1)
                {
                    Animator.SetFloat("Speed", MoveSpeed);
                }
                RunAway();
            }
            else
            {
                // Speed is cleared only when above 1, so a smaller value set elsewhere stays.
                if (Animator.GetFloat("Speed") > 1)
                {
                    Animator.SetFloat("Speed", 0);
                }
                transform.eulerAngles = FacingLeft ? new Vector2(0, 180) : new Vector2(0, 0);
            }
        }

        void RunAway()
        {
            if (FacingLeft)
            {
                transform.eulerAngles = new Vector2(0, 180);
            }
            else
            {
                transform.eulerAngles = new Vector2(0, 0);
            }
            int dir = GetDirection();
            // The retreat target is 10 units past the player against the facing direction at the
            // enemy's own height, e.g. player x 3 facing left gives x 13.
            var newPoint = new Vector2(playerTransform.position.x - 10 * dir, this.transform.position.y);
            transform.position = Vector2.MoveTowards(transform.position, newPoint, MoveSpeed * Time.deltaTime);
        }

        /// <summary>
        /// Maps facing to a sign: -1 when facing left, 1 otherwise, which RunAway uses for its
        /// retreat point.
        /// </summary>
        public int GetDirection()
        {
            return FacingLeft ? -1 : 1;
        }

    }

}
