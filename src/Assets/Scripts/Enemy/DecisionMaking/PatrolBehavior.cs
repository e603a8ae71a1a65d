/*
 * A patrol node that walks an object back and forth between two waypoints, PatrolRadius units left
 * and right of where it was built. Its decision maker drives it: a Spotted verdict makes Next hand
 * control to a child named "Spotted", and a StopAndChangeDirection verdict turns the patrol
 * around. SetPersonageFacing swaps the target waypoint and records the facing that
 * InteractWithAnimator applies to the rotation.
 */
using Assets.Scripts.Enemy.DecisionMaking;
using UnityEngine;
using Zenject;
using Assets.Scripts.Base;
using Assets.Scripts.Enemy.Utils;
using System;
using System.Linq;
using System.Collections.Generic;

namespace Assets.Scripts.Enemy.DecisionMaking
{

	public class PatrolBehavior : BehaviorTreeItem
	{
		public int PatrolRadius = 10;
		public float PatrolSpeed = .4f;
		const int SPEED_TO_MOVEMENT_MULTIPLIER = 5;
		private readonly IDecisionMaker<PatrolSpottedStates> _decisionMaker;
		private readonly GameObject _gameObject;
		public GameObject[] DangerIndicators;
		private Vector2 _currentTarget;
		private readonly List<Vector2> _wayPoints = new List<Vector2> ();
		bool _faceLeft;
		bool _inDanger;

		private PatrolBehavior()
		{
		}

		public PatrolBehavior(
			IDecisionMaker<PatrolSpottedStates> decisionMaker,
			GameObject gameObject, int patrolRadius = 10)
		{
			PatrolRadius = patrolRadius;
			_decisionMaker = decisionMaker;
			_gameObject = gameObject;
			Children = new List<BehaviorTreeItem>();
			
			_wayPoints.Add(new Vector2(_gameObject.transform.position.x - PatrolRadius, _gameObject.transform.position.y));
			_wayPoints.Add(new Vector2(_gameObject.transform.position.x + PatrolRadius, _gameObject.transform.position.y));
			// Only a radius of 0 makes the two waypoints coincide, since they lie 2 × PatrolRadius
			// apart.
			if (Math.Abs (_wayPoints [0].x - _wayPoints [1].x) < 0.01f) {
				throw new Exception ("waiponts cannot be the same");
			}
			// The target starts at the left point, and SetPersonageFacing swaps it at once. The
			// first leg therefore heads right, toward x + PatrolRadius.
			_currentTarget = _wayPoints [0];
			SetPersonageFacing ();
		}

		public override string Name { get { return "Patrol"; } }

		public override BehaviorTreeItem Next()
		{
			if (_decisionMaker != null)
			{
				var state = _decisionMaker.Make();
				if (state == PatrolSpottedStates.Spotted)
				{
					
					// A Patrol-type enemy has no "Spotted" child and keeps patrolling; several throw.
					return Children.SingleOrDefault(c => c.Name == "Spotted") ?? this;
				}
			}
			return this;
		}

		public override void InteractWithGameObject(GameObject gameObject)
		{
			var state = _decisionMaker.Make();
			// At danger the patrol turns back once and skips moving this frame; while the danger
			// lasts it walks on away from it.
			if (state == PatrolSpottedStates.StopAndChangeDirection && !_inDanger)
			{
				_inDanger = true;
				SetPersonageFacing();
				return;
			}
			_inDanger = state == PatrolSpottedStates.StopAndChangeDirection;

			gameObject.transform.position = Vector2.MoveTowards (gameObject.transform.position,
				_currentTarget,
				SPEED_TO_MOVEMENT_MULTIPLIER * PatrolSpeed * Time.deltaTime);

			// Arrival is judged on x alone, within 0.1 units, and then the target flips. For
			// example, starting at x 0 with radius 10, the object walks to 10, then to -10, then
			// back to 10.
			if (Math.Abs(gameObject.transform.position.x - _currentTarget.x)<0.1f )
			{
				Debug.Log("Destination achieved" + _currentTarget.x);
				SetPersonageFacing();
			}
		}

        void SetPersonageFacing()
		{
			// Toggles between the two waypoints. Any value other than the last waypoint, including
			// the starting one, becomes the last waypoint.
			_currentTarget = _wayPoints.Last().Equals(_currentTarget) ? _wayPoints.First() : _wayPoints.Last();
			if (_currentTarget.x > _gameObject.transform.position.x)
			{
				_faceLeft = false;
			}
			else
			{
				_faceLeft = true;
			}
		}

		public override void InteractWithAnimator(Animator animator)
		{
			var state = _decisionMaker.Make();
			// A Stop verdict skips the rotation update, but Speed is set to PatrolSpeed either
			// way.
			if (state == PatrolSpottedStates.Stop)
			{
				animator.SetFloat("Speed", PatrolSpeed);
				return;
			}
			_gameObject.transform.eulerAngles = _faceLeft ? new Vector2(0, 180) : new Vector2(0, 0);
			animator.SetFloat("Speed", PatrolSpeed);
		}

		public override int GetDirection()
		{
			return _faceLeft ? -1 : 1;
		}
	}
}
