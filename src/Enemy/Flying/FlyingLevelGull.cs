/*
 * Moves a gull steadily across the level at MoveSpeed: toward negative x for AimDirection.Left and
 * positive x otherwise. With HasVerticalDimension it instead moves leftward diagonally,
 * alternating between VerticalDim above and below its start height. Touching an
 * "enemydestroybytouch" collider damages it through IHealth; hitting "gullSuicideCollider"
 * destroys it. GetDirection reports the heading as -1 or 1.
 */
using Assets.Scripts.Enums;
using Assets.Scripts.Interfaces;
using UnityEngine;

namespace Enemy.Flying
{
    public class FlyingLevelGull : Assets.Scripts.Enemy.Movement, IWithDirection
    {
        private GameObject _player;

        public bool HasVerticalDimension = false;
        private const float DIMENSION = 0.1f;
        private float _nextVertical;
        private float[] _points;
        private int _index;

        public float MaxY = 13;
        float VerticalDim = 5;
        public AimDirection Direction = AimDirection.Left;

        /// <summary>
        /// Declaring Start here means Movement's Start does not run for the gull, so its speed and
        /// animator are not randomised.
        /// </summary>
        private void Start()
        {
            // Start height 3 gives points [8, -2]. _index starts at 0, so the gull first climbs
            // toward 8.
            _points = new[] { transform.position.y + VerticalDim, transform.position.y - VerticalDim };
            _nextVertical = _points[_index];
        }

        /// <summary>
        /// This Update replaces Movement's, so FacingLeft and IsGrounded are never refreshed for
        /// the gull.
        /// </summary>
        private void Update()
        {
            if (HasVerticalDimension)
            {
                MoveWithDimension();
            }
            else
            {
                Move();
            }
        }

        private void Move()
        {
            // The target is 100 units ahead, so MoveTowards never reaches it and the gull keeps a
            // constant speed.
            transform.position = Vector2.MoveTowards(
                transform.position,
                new Vector2(transform.position.x - 100 * (Direction == AimDirection.Left ? 1 : -1), 
                            transform.position.y),
                MoveSpeed * Time.deltaTime);

        }

        private void MoveWithDimension()
        {
            // Direction is not read here: the x target is always 100 units to the left, and y
            // heads 100 units up while _index is 0, down otherwise.
            transform.position = Vector2.MoveTowards(transform.position, new Vector2(transform.position.x - 100, transform.position.y + (_index == 0 ? 100 : -100)), MoveSpeed * Time.deltaTime);

            // Within 0.1 of the current point the target swaps. From y 3, the gull climbs to about
            // 7.9, then heads down toward -2.
            if (Mathf.Abs(_nextVertical - transform.position.y) < DIMENSION)
            {
                _index = _index == 0 ? 1 : 0;
                _nextVertical = _points[_index];
            }
        }

        void OnCollisionEnter2D(Collision2D collision)
        {
            if (collision.collider.CompareTag("enemydestroybytouch"))
            {
                // Touching "enemydestroybytouch" deals more than any health left, even after the
                // difficulty scaling, which kills the gull.
                GetComponent<IHealth>().TakeDamage(float.MaxValue, DeathType.NotSet);
            }

            if (collision.collider.name == "gullSuicideCollider")
            {
                Destroy(gameObject);
            }
        }

        public int GetDirection()
        {
            return Direction == AimDirection.Left ? -1 : 1;
        }
    }
}
