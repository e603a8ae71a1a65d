/*
 * A behaviour node that turns the state of a HotDogSpottedDecisionMaker into movement and
 * animation. Next only caches the current state and keeps this node active, so it must run before
 * the Interact calls each frame. In Attack the object charges along its facing, in Prepare it
 * stands still and turns to the player, and in GoBack it faces the player while backing away. Idle
 * leaves the object alone, and the attack hooks pass straight through to the decision maker.
 */
using Assets.Scripts.Enemy.DecisionMaking;
using UnityEngine;

namespace Assets.Scripts.Enemy.DecisionMaking
{
	public class HotDogAttackBehaviour : BehaviorTreeItem
	{
		private readonly HotDogSpottedDecisionMaker _spottedDecisionMaker;
		bool _faceLeft;
		const float MAX_SPEED = 3f;
		const float MIN_SPEED = 0.5f;
		float _speed = MAX_SPEED;
		HotDogBehaviourState _state;
		float MINIMUM_DISTANCE = 0.1f;
		Directions _direction;
		const int MULTIPLIER_BACK = 2;

		public HotDogAttackBehaviour(
			HotDogSpottedDecisionMaker spottedDecisionMaker)
		{
			_spottedDecisionMaker = spottedDecisionMaker;
		}

		public override string Name { get { return "Spotted"; } }

		public override BehaviorTreeItem Next()
		{
			_state = _spottedDecisionMaker.Make ();
			return this;
		}

		public override int GetDirection()
		{
			return _direction == Directions.Left ? -1 : 1;
		}

		internal override void AttackActivate ()
		{
			_spottedDecisionMaker.AttackActivate ();
		}

		internal override void StopAttack ()
		{
			_spottedDecisionMaker.StopAttack ();
		}

		public override void InteractWithGameObject(GameObject gameObject)
		{
			var player = GameObject.FindGameObjectWithTag ("Player");
			switch (_state)
			{
			   // идёт вперёд
			case HotDogBehaviourState.Attack: 
				Attack (gameObject);
                break;
            // готовится к атаке
			case HotDogBehaviourState.Prepare:
				_speed = 0f;
				// Разворачивается к нам, если мы встали перед ним
				if (player.transform.position.x > gameObject.transform.position.x) {
					gameObject.transform.eulerAngles = new Vector2 (0, 0);
					_direction = Directions.Right;
				}
				else 
				{
					gameObject.transform.eulerAngles = new Vector2 (0, 180);
					_direction = Directions.Left;
				}
				break;
			// Отходит от нас назад, чтобы потом снова подойти
			case HotDogBehaviourState.GoBack:
				if (player.transform.position.x > gameObject.transform.position.x) {
					gameObject.transform.eulerAngles = new Vector2 (0, 0);
					_direction = Directions.Right;
				}
				else 
				{
					gameObject.transform.eulerAngles = new Vector2 (0, 180);
					_direction = Directions.Left;
				}

				// The target is 30 units on the side opposite the facing just set, so the object
				// retreats from the player while still facing it.
				var nextMove = _direction == Directions.Left
					? gameObject.transform.position.x + 30
						: gameObject.transform.position.x -30;
				// The speed used here is the one left by the preceding Attack, 3, giving 2 × 3 = 6
				// units per second. Right after a Prepare it is 0, and the object stays put.
				gameObject.transform.position = Vector2.MoveTowards (gameObject.transform.position,
					new Vector2(nextMove, gameObject.transform.position.y),
					MULTIPLIER_BACK * _speed * Time.deltaTime);
				break;
			}
        }
		void Attack(GameObject gameObject)
		{
			var player = GameObject.FindGameObjectWithTag ("Player");
			var deltax = gameObject.transform.position.x - player.transform.position.x;
			var distance = Mathf.Abs (deltax);
			_speed = GetSpeed(distance);
			var dirMultiplier = _direction == Directions.Left ? -1 : 1;
			// The charge runs at 6 × 3 = 18 units per second toward a point 10 units ahead. That
			// point is recomputed from the current position every frame, so it is never reached.
			gameObject.transform.position = Vector2.MoveTowards (gameObject.transform.position,
				new Vector2(gameObject.transform.position.x + 10 * dirMultiplier,
				gameObject.transform.position.y),
				6 * _speed * Time.deltaTime);
		}

		public override void InteractWithAnimator(Animator animator)
		{
			animator.SetFloat ("Speed", _speed);

			// Triggers and flags are set again on every frame the state lasts. Direction is 1
			// during the charge and -1 during the retreat.
			switch (_state)
			{
			case HotDogBehaviourState.Attack: 
				animator.SetFloat ("Direction", 1);
				animator.SetTrigger ("Hit");
				break;
			case HotDogBehaviourState.Prepare:
				animator.SetTrigger ("Hit");
				animator.SetBool ("IsAttacking", true);
				break;
			case HotDogBehaviourState.GoBack:
				animator.SetBool ("IsAttacking", false);
				animator.SetFloat ("Direction", -1);
				break;
			}
        }
		
		/// <summary>
		/// The result depends only on the state: MAX_SPEED in Attack and 0 in every other state.
		/// </summary>
		private float GetSpeed(float distance)
		{
			if (_state == HotDogBehaviourState.Idle) {
				return 0f;
			}
			if (_state == HotDogBehaviourState.Attack)
			{
				return MAX_SPEED;
			}
			return 0;
		}
	}
}
