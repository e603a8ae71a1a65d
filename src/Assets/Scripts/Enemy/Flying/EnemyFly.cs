/*
 * Steers a flying enemy in FixedUpdate. While following, it faces the player and moves toward a
 * point Distance units beside them. It also climbs to MaxY above the player while the hero is
 * grounded. Once FlyAway is called, as FlyingAttack.BombStart does, every later step flees up and
 * away from the player. Fleeing ends in destruction above y 35 or when the flyer leaves the
 * screen; with CanBack, getting beyond 15 units makes it resume following.
 */
using Player;
using Spine;
using UnityEngine;

namespace Assets.Scripts.Enemy.Flying
{
    public class EnemyFly : Movement
    {
        public float MaxY = 13;
        public float Distance = 0.01f;
        public bool IsCanAutoDie = true;
        public bool CanBack;
        /// <summary>
        /// Distance from the player beyond which a CanBack flyer stops fleeing.
        /// </summary>
        private float DISTANCE_FROM_PLAYER = 15f;

        private GameObject _player;
        private bool _flyAway;
        private bool _facingRight;

        void SetFlyAway()
        {
            GetComponent<Rigidbody2D>().gravityScale = 5f;
        }

        void FixedUpdate()
        {
            _player = GameObject.FindGameObjectWithTag("Player");

            // While fleeing, each step goes to FlyAway and the follow logic below is skipped until
            // FlyAway clears the flag.
            if (_flyAway)
            {
                FlyAway();
                return;
            }

            var distance = Vector3.Distance(transform.position, _player.transform.position);

            // Within Distance of the player the flyer holds its position.
            if (distance > Distance)
            {
                var direction = -1;

                // When the enemy is right of the player it faces yaw 0 and aims to the player's
                // right: player x 10 with Distance 0.01 gives target x 10.01.
                if (transform.position.x - _player.transform.position.x > 0)
                {
                    transform.eulerAngles = new Vector2(0, 0);
                    direction = 1;
                }
                else
                {
                    transform.eulerAngles = new Vector2(0, 180);
                    direction = -1;
                }

                var verticalPosition = transform.position.y;
                // With the player grounded at y 2 and MaxY 13, the target y is 15. Otherwise the
                // flyer keeps its current height.
                if (_player.GetComponent<HeroController>().grounded)
                {
                    verticalPosition = MaxY + _player.transform.position.y;
                }
                var target = new Vector2
                {
                    x = _player.transform.position.x + Distance * direction,
                    y = verticalPosition
                };

                transform.position = Vector2.MoveTowards(transform.position, target, MoveSpeed * Time.deltaTime);
            }
        }

        /// <summary>
        /// Strong gravity makes the body drop, except for CanBack flyers.
        /// </summary>
        override public void LetsDie()
        {
            if (!CanBack)
            {
                GetComponent<Rigidbody2D>().gravityScale = 5f;
            }
        }

        internal virtual void FlyAway()
        {
            // Faces away from the player, the reverse of the follow orientation.
            transform.eulerAngles = (transform.position.x - _player.transform.position.x > 0)
                    ? new Vector2(0, 180)
                    : new Vector2(0, 0);

            _flyAway = true;

            // Aims 100 units up and 100 units along the horizontal part of the away-from-player
            // direction. MoveTowards limits each step to MoveSpeed times the frame time.
            var speed = transform.position - _player.transform.position;
            speed.Normalize();
            var distanceVector = new Vector2
            {
                x = transform.position.x + speed.x * 100,
                y = transform.position.y + 100
            };

            transform.position = Vector3.MoveTowards(transform.position, distanceVector, Time.deltaTime * MoveSpeed);

            if (IsCanAutoDie)
            {
                if (transform.position.y > 35)
                {
                    Destroy(gameObject);
                }
            }

            if (CanBack)
            {
                // Clearing the flag here makes the next FixedUpdate follow the player again.
                if (Vector2.Distance(transform.position, _player.transform.position) > DISTANCE_FROM_PLAYER)
                {
                    _flyAway = false;
                }
            }
        }

        /// <summary>
        /// Unity calls this when no camera sees the renderer any more. Only a fleeing flyer is
        /// destroyed then.
        /// </summary>
        void OnBecameInvisible()
        {
            if (_flyAway)
            {
                Destroy(gameObject);
            }
        }
    }
}
