/*
 * Drives a platform that rises to Height when Up is called, hovers there with a small bobbing
 * motion, then sinks back to BaseHeight once NoTouchTimer seconds have passed. Update runs a small
 * state machine on _currentDirection. Up moves the platform toward Height, Down moves it toward
 * BaseHeight, and None counts the hover time and calls Levitate while the platform sits above its
 * base. Sounds play when a rise starts and on landing, and nothing changes while the game is
 * paused.
 */
using Assets.Scripts.Enemy.DecisionMaking;
using UnityEngine;
using Utils;
using Directions = Assets.Scripts.Enemy.DecisionMaking.Directions;

namespace Assets.Scripts.Enemy.Bosses.superman.Platform
{
    public class PlatformBehavior : MonoBehaviour
    {
        [SerializeField]
        private Directions _currentDirection;

        public float BaseHeight = 4.64f;
        public float Height;
        public float TouchTimer = 70;
        public float NoTouchTimer = 70;

        public AudioClip PlatformGoesUp;
        public AudioClip PlatformFell;

        private const float MOVE_UP_SPEED = 0.3f;
        private float _timer;
        private float _levitateTimer;
        private Directions _levitateDirection = Directions.Up;
        private const float LEVITATE_DIM = 1f;
        private float _currentTimeSpan;

        // Start is called before the first frame update
        private void Start()
        {
            // The platform starts idle. At or below BaseHeight the None branch of Update does
            // nothing, so the platform stays put until Up is called.
            _currentDirection = Directions.None;
        }

        internal void Up()
        {
            _currentDirection = Directions.Up;
            Debug.Log("PlatformGoUp");
            if (PlatformGoesUp != null)
            {
                Sound.PlayClipAt(PlatformGoesUp, transform.position);
            }
        }

        // Update is called once per frame
        private void Update()
        {
            if (Pause.IsPaused)
            {
                return;
            }
            
            if (_currentDirection == Directions.Up)
            {
                var delta = Height - transform.position.y;
                // Arrival ends the rise, arms the hover countdown with NoTouchTimer seconds and
                // restarts it. A platform already above Height also lands here at once, because
                // delta is then negative.
                if (delta < 0.01)
                {
                    _currentDirection = Directions.None;
                    _currentTimeSpan = NoTouchTimer;
                    _timer = 0;
                }
                else
                {
                    // Moves at most MOVE_UP_SPEED units per frame, not per second, so the rise
                    // speed follows the frame rate.
                    transform.position = Vector2.MoveTowards(
                        transform.position,
                        new Vector2(transform.position.x, Height),
                        MOVE_UP_SPEED);
                }
            }
            else if (_currentDirection == Directions.Down)
            {
                if (transform.position.y > BaseHeight)
                {
                    transform.position = Vector2.MoveTowards(
                        transform.position,
                        new Vector2(transform.position.x, BaseHeight),
                        MOVE_UP_SPEED);
                }
                else
                {
                    // Once at or below BaseHeight the platform is idle again, and the None branch
                    // below skips it.
                    _currentTimeSpan = 0;
                    _currentDirection = Directions.None;
                    if (PlatformFell != null)
                    {
                        Sound.PlayClipAt(PlatformFell, transform.position);
                    }
                }
            }

            switch (_currentDirection)
            {
                case Directions.None:
                    if (transform.position.y > BaseHeight)
                    {
                        _timer += Time.deltaTime;
                        // Example: with NoTouchTimer at 70, the platform hovers about 70 s after
                        // reaching Height, then starts sinking on the next frame.
                        if (_timer > _currentTimeSpan)
                        {
                            _currentDirection = Directions.Down;
                        }

                        Levitate();
                    }

                    break;
            }
        }

        /// <summary>
        /// Every 0.2 s this nudges the platform by 0.05 units, up while it is at most LEVITATE_DIM
        /// above Height and down once it exceeds that. Starting at Height, it climbs for about 20
        /// steps (4 s) to roughly one unit above, then jitters by 0.05 around that level.
        /// </summary>
        private void Levitate()
        {
            _levitateTimer += Time.deltaTime;
            if (_levitateTimer < 0.2f)
            {
                return;
            }

            _levitateTimer = 0;
            var delta = transform.position.y - Height;
            if (delta > LEVITATE_DIM)
            {
                _levitateDirection = Directions.Down;
            }
            else
            {
                _levitateDirection = Directions.Up;
            }

            var offset = _levitateDirection == Directions.Down ? -0.05f : 0.05f;
            transform.position = new Vector2(transform.position.x, transform.position.y + offset);
        }
    }
}
