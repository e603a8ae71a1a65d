/*
 * Behaviour-tree node that chases the hero along the x axis. On each InteractWithGameObject call
 * it turns the enemy toward the player by its y rotation; then, unless the SpottedDecisionMaker is
 * paused, it picks a speed from the horizontal gap and moves toward the player's x at 6 times that
 * speed per second. AttackActivate and StopAttack toggle _canMove, which forces both the chosen
 * speed and the animator's Speed to zero while an attack runs. Next always returns this node, so
 * the tree stays here.
 */
using UnityEngine;

namespace Assets.Scripts.Enemy.DecisionMaking
{
    public class SpottedBehavior : BehaviorTreeItem
    {
        private readonly global::Enemy.DecisionMaking.SpottedDecisionMaker _spottedDecisionMaker;

        private const float MINIMUM_DISTANCE = 0.5f;
        private const float MIN_SPEED = 0.5f;
        private float MAX_SPEED = 1f;
        private const float AttackTime = 1.2f;

        private bool _faceLeft;
        private float _speed;
        private bool _canMove = true;

        public SpottedBehavior(global::Enemy.DecisionMaking.SpottedDecisionMaker spottedDecisionMaker)
        {
            _spottedDecisionMaker = spottedDecisionMaker;
            // A ChaseSpeed of exactly zero falls back to 1, so an unset speed still lets the enemy
            // move.
            MAX_SPEED = _spottedDecisionMaker.ChaseSpeed == 0 ? 1 : _spottedDecisionMaker.ChaseSpeed;
        }

        public override string Name
        {
            get
            {
                return "Spotted";
            }
        }

        public override BehaviorTreeItem Next()
        {
            return this;
        }

        public override int GetDirection()
        {
            return _faceLeft ? -1 : 1;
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
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            // Equal x counts as facing left, giving a y rotation of 180.
            _faceLeft = player.transform.position.x <= gameObject.transform.position.x;
            if (!_faceLeft)
                gameObject.transform.eulerAngles = new Vector2(0, 0);
            else
                gameObject.transform.eulerAngles = new Vector2(0, 180);

            // Facing is still updated while paused, but _speed keeps its last value;
            // InteractWithAnimator shows 0 in that case.
            if (_spottedDecisionMaker.Stopped)
                return;

            float distance = Mathf.Abs(gameObject.transform.position.x - player.transform.position.x);
            _speed = GetSpeed(distance);
            
            var position = new Vector2(player.transform.position.x, gameObject.transform.position.y);
            // The target keeps the enemy's own y, so only x changes; with MAX_SPEED 1 the step is
            // 6 units per second.
            gameObject.transform.position =
                Vector2.MoveTowards(gameObject.transform.position, position, 6 * _speed * Time.deltaTime);            
        }

        public override void InteractWithAnimator(Animator animator)
        {
            if (!_canMove || _spottedDecisionMaker.Stopped)
            {
                animator.SetFloat("Speed", 0);
                return;
            }

            animator.SetFloat("Speed", _speed);
        }

        /// <summary>
        /// Full speed beyond 3.5 units (MINIMUM_DISTANCE × 7), MIN_SPEED closer than 0.5, and zero
        /// in between, so the enemy halts between 0.5 and 3.5 units; for example a gap of 2 gives
        /// 0. Make returns Stop while any danger indicator is active, which also gives 0.
        /// </summary>
        private float GetSpeed(float distance)
        {
            if (_spottedDecisionMaker.Make() == SpottedStates.Stop || !_canMove)
                return 0;

            if (distance > MINIMUM_DISTANCE * 7)
                return MAX_SPEED;

            if (distance < MINIMUM_DISTANCE)
                return MIN_SPEED;

            return 0;
        }
    }
}
