/*
 * A node that walks an object between two points on either side of its start and never hands
 * control to another node. A Stop verdict from the decision maker swaps the target and zeroes the
 * animator speed, but the movement step still runs. Facing is judged against PatrolPoint, which
 * stays at zero unless a caller sets it, not against the object's position.
 */
using Assets.Scripts.Enemy.DecisionMaking;
using UnityEngine;
using Zenject;
using System;
using System.Linq;
using System.Collections.Generic;

namespace Assets.Scripts.Enemy.Patrol
{
	public class GoBearBehaviour : BehaviorTreeItem
	{
		public int PatrolRadius = 10;
		public float PatrolSpeed = .4f;
		const int SPEED_TO_MOVEMENT_MULTIPLIER = 5;
		private IDecisionMaker<PatrolSpottedStates> _decisionMaker;
		private readonly GameObject _gameObject;
		public GameObject[] DangerIndicators;
		private Vector2 _currentTarget;
		private List<Vector2> _wayPoints = new List<Vector2>();
		bool _faceLeft;

		public GoBearBehaviour(
			IDecisionMaker<PatrolSpottedStates> decisionMaker,
			GameObject gameObject)
		{
			Direction = Directions.Right;
			_decisionMaker = decisionMaker;
			_gameObject = gameObject;
			Children = new List<BehaviorTreeItem>();
			// PatrolRadius still has its initial value of 10 here, because the constructor takes
			// no radius. The waypoints are therefore start x minus 10 and start x plus 10.
			_wayPoints.Add(new Vector2(_gameObject.transform.position.x - PatrolRadius, _gameObject.transform.position.y));
			_wayPoints.Add(new Vector2(_gameObject.transform.position.x + PatrolRadius, _gameObject.transform.position.y));
			// As in the first swap below, the first leg heads to the right waypoint.
			_currentTarget = _wayPoints[0];
			SetPersonageFacing();
		}

		Directions Direction { get; set; }

		public Vector3 PatrolPoint { get; set; }

		public override void InteractWithGameObject(GameObject gameObject)
		{

			var state = _decisionMaker.Make();
			// The swap happens on every frame the Stop lasts, so a Stop held over several frames
			// reverses direction frame by frame.
			if (state == PatrolSpottedStates.Stop)
			{
				SetPersonageFacing();
			}

			gameObject.transform.position = Vector2.MoveTowards (gameObject.transform.position, _currentTarget, SPEED_TO_MOVEMENT_MULTIPLIER * PatrolSpeed * Time.deltaTime);

			if (Math.Abs(gameObject.transform.position.x - _currentTarget.x)<0.1f )
			{
				Debug.Log("Destination achieved" + _currentTarget.x);
				SetPersonageFacing();
			}
		}

		void SetPersonageFacing()
		{
			_currentTarget = _wayPoints.Last().Equals(_currentTarget) ? _wayPoints.First() : _wayPoints.Last();
			// For example, with PatrolPoint at 0, a target at x 10 faces right and a target at -10
			// faces left, wherever the object actually is.
			if (_currentTarget.x > PatrolPoint.x)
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
			if (_decisionMaker.Make() == PatrolSpottedStates.Stop)
			{
				animator.SetFloat("Speed", 0);
				return;
			}
			_gameObject.transform.eulerAngles = _faceLeft ? new Vector2(0, 180) : new Vector2(0, 0);
			animator.SetFloat("Speed", PatrolSpeed);
		}

		public override BehaviorTreeItem Next()
		{
			return this;
		}

		public override string Name { get { return "GoBear"; } }

		public override int GetDirection()
		{
			return _faceLeft ? -1 : 1;
		}
	}
}
