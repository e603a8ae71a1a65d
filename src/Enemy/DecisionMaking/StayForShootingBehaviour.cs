/*
 * Behaviour-tree node that moves a ranged enemy according to the state chosen by StayForShooting.
 * Next polls the decision maker and caches the state. InteractWithGameObject then acts on the
 * cached state: it faces the player and stands still for Fighting or Stop, approaches for MovingTo
 * and retreats for MovingOut. Movement is skipped while _canMove is false or the EnemyShoot
 * component reports an active attack. Speed is kept in a field, so InteractWithAnimator shows
 * whatever value the last movement step left, or 0 while shooting.
 */
using Enemy.Shoots;
using Assets.Scripts.Utils;
using UnityEngine;

namespace Enemy.DecisionMaking
{
    public class StayForShootingBehaviour : Assets.Scripts.Enemy.DecisionMaking.BehaviorTreeItem
    {
        private readonly Assets.Scripts.Enemy.DecisionMaking.StayForShooting _spottedDecisionMaker;

        private float Speed = 0.3f;
        private float MAX_SPEED = 0.3f;
        private const float MIN_SPEED = 0.3f;
        private const float DISTANCE_MIN = 0.1f;

        private bool _faceLeft;
        private bool _canMove = true;

        private Assets.Scripts.Enemy.DecisionMaking.SpottedStates _currentState;

        private float _randomizer;
        private int _direction;

        public StayForShootingBehaviour(Assets.Scripts.Enemy.DecisionMaking.StayForShooting spottedDecisionMaker)
        {
            _spottedDecisionMaker = spottedDecisionMaker;
            
            // A MaxSpeed of zero or less keeps the default of 0.3.
            if (_spottedDecisionMaker.MaxSpeed > 0f)
                MAX_SPEED = _spottedDecisionMaker.MaxSpeed;

            // A fixed offset per instance, between -0.1 and 0.1, so speeds differ slightly between
            // enemies.
            _randomizer = Random.Range(-0.1f, 0.1f);

            var player = GameObject.FindGameObjectWithTag("Player");
            // Sets _direction and the rotation at construction, so GetDirection has a value before
            // the first frame.
            SetByDirection(player, spottedDecisionMaker.gameObject);
        }

        public override string Name
        {
            get
            {
                return "Spotted";
            }
        }

        /// <summary>
        /// When true, retreating turns the enemy away from the player; when false it backs off
        /// while still facing the player.
        /// </summary>
        public bool CanTurnaround { get; internal set; }

        public override Assets.Scripts.Enemy.DecisionMaking.BehaviorTreeItem Next()
        {
            // The state stays cached until Next runs again; before the first call it is the enum's
            // default value.
            _currentState = _spottedDecisionMaker.Make();
            Debug.Log("StayForShootingBehavior state:" + _currentState);

            return this;
        }

        internal override void AttackActivate()
        {
            _canMove = false;
            base.AttackActivate();
        }

        internal override void StopAttack()
        {
            _canMove = true;
            base.StopAttack();
        }

        public override void InteractWithGameObject(GameObject gameObject)
        {
            var player = GameObject.FindGameObjectWithTag("Player");

            // Returns before the state switch, so Speed keeps its previous value while an attack
            // window is open.
            if (!_canMove)
                return;

            if (IsShooting())
                return;

            switch (_currentState)
            {
                case Assets.Scripts.Enemy.DecisionMaking.SpottedStates.Fighting:
                case Assets.Scripts.Enemy.DecisionMaking.SpottedStates.Stop:
                    SetByDirection(player, gameObject);
                    Speed = 0f;
                    break;

                case Assets.Scripts.Enemy.DecisionMaking.SpottedStates.MovingTo:
                    SetByDirection(player, gameObject);
                    MovingTo(gameObject);
                    break;

                case Assets.Scripts.Enemy.DecisionMaking.SpottedStates.MovingOut:
                    MovingOut(gameObject);
                    break;
            }
        }

        private void MovingOut(GameObject gameObject)
        {
            // Retreat speed is fixed at about 5, ignoring MAX_SPEED; with an offset of 0.05 it is
            // 5.05 units per second.
            Speed = 5f + _randomizer;

            GameObject player = GameObject.FindGameObjectWithTag("Player");
            Turnaround(player, gameObject);

            if (Speed <= 0f)
                return;

            // Targets a point 10 units beyond the player on the enemy's side, whether or not it
            // turned; the y position is kept.
            var position = new Vector2(player.transform.position.x + 10 * (player.transform.position.x > gameObject.transform.position.x ? -1 : 1), gameObject.transform.position.y);
            gameObject.transform.position = Vector2.MoveTowards(gameObject.transform.position, position, Speed * Time.deltaTime);
        }
        
        /// <summary>
        /// Uses the opposite sign to SetByDirection, so the enemy faces away from the player. When
        /// CanTurnaround is false, both _direction and the rotation keep the values the last
        /// SetByDirection call set.
        /// </summary>
        public void Turnaround(GameObject player, GameObject gameObject)
        {
            if (!CanTurnaround)
                return;
            
            // -1 when the player is strictly to the right, so the enemy faces left, away from the
            // player.
            _direction = player.transform.position.x > gameObject.transform.position.x ? -1 : 1;

            if (_direction == 1)
                gameObject.transform.eulerAngles = new Vector2(0, 0);
            else
                gameObject.transform.eulerAngles = new Vector2(0, 180);                        
        }

        public override int GetDirection()
        {
            return _direction;
        }

        /// <summary>
        /// 1 with rotation 0 when the player is strictly to the right; otherwise -1 with a y
        /// rotation of 180, which includes equal x.
        /// </summary>
        private void SetByDirection(GameObject player, GameObject gameObject)
        {
            _direction = player.transform.position.x > gameObject.transform.position.x ? 1: -1;

            if (_direction == 1)
                gameObject.transform.eulerAngles = new Vector2(0, 0);
            else
                gameObject.transform.eulerAngles = new Vector2(0, 180);
        }

        private void MovingTo(GameObject gameObject)
        {
            GameObject player = GameObject.FindGameObjectWithTag("Player");

            var distance = Vector3.Distance(gameObject.transform.position, player.transform.position);
            // Inside the minimum distance nothing moves, and Speed keeps its last value.
            if (distance < _spottedDecisionMaker.MinDistance)
                return;

            SetByDirection(player, gameObject);
            // Any distance above DISTANCE_MIN gives MAX_SPEED plus the offset, for example 0.3 +
            // 0.05 = 0.35, and that becomes 3.5 units per second after the factor of 10 below.
            if (distance > 4)
                Speed = MAX_SPEED + _randomizer;
            else if (distance > DISTANCE_MIN)
                Speed = MAX_SPEED + _randomizer;
            else
                Speed = 0f;

            // Moves toward the player in both x and y, while MovingOut keeps y fixed.
            if (Speed > 0f) gameObject.transform.position = Vector2.MoveTowards(gameObject.transform.position, player.transform.position, 10 * Speed * Time.deltaTime);
        }

        public override void InteractWithAnimator(Animator animator)
        {
            if (IsShooting())
            {
                animator.SetFloat("Speed", 0f);
                return;
            }

            // Walking backwards without turning plays the walk animation in reverse, otherwise
            // forward, but only on animators that have this parameter.
            if (AnimatorHelper.ContainsParam(animator, "Multiplicator"))
                animator.SetFloat("Multiplicator",
                    _currentState == Assets.Scripts.Enemy.DecisionMaking.SpottedStates.MovingOut && !CanTurnaround ? -1 : 1);

            animator.SetFloat("Speed", Speed);
        }

        /// <summary>
        /// True only when the EnemyShoot component exists and reports an active attack.
        /// </summary>
        private bool IsShooting()
        {
            EnemyShoot enemyShoot = _spottedDecisionMaker.gameObject.GetComponent<EnemyShoot>();
            return enemyShoot && enemyShoot.IsAttackActive();
        }        
    }
}
