/*
 * Returns each patrol frame's verdict in priority order. Any indicator in danger gives
 * StopAndChangeDirection. Otherwise a state machine already in Spotted gives Spotted, and after
 * that the player's distance decides. Make only reads the state machine; ChangeToAny is the one
 * place here that passes Spotted to it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;
using Assets.Scripts.Base;
using Assets.Scripts.Utils;
using Assets.Scripts.Enemy.Utils;
namespace Assets.Scripts.Enemy.DecisionMaking
{

	public class PatrolDecisionMaker : IDecisionMaker<PatrolSpottedStates>
	{
		[Inject] readonly StateMachine<PatrolSpottedStates> _stateMachine = new StateMachine<PatrolSpottedStates>();
		[Inject] public IPlayerFinder PlayerFinder = new PlayerFinder();
		public float DistanceToSee = 20;
		public float TooMuchDistance = 100;
		private readonly GameObject _gameObject;
		private List<IDangerIndicator> _indicators;

		public PatrolDecisionMaker(GameObject gameObject, List<IDangerIndicator> indicators)
		{
			_indicators = indicators;
			_gameObject = gameObject;
		}

		public PatrolSpottedStates Make()
		{
			if (_indicators.Any(c => c.IsInDanger)) return PatrolSpottedStates.StopAndChangeDirection;
			if (_stateMachine.CurrentState == PatrolSpottedStates.Spotted) return PatrolSpottedStates.Spotted;
			var player = PlayerFinder.GetPlayer();
			if (!player) return PatrolSpottedStates.Patrol;
			var distance = Vector2.Distance(_gameObject.transform.position, player.transform.position);
			// The comparison is inclusive: with DistanceToSee at 20, a player exactly 20 units
			// away still yields Patrol.
			if (distance >= DistanceToSee)
			{
				return PatrolSpottedStates.Patrol;
			}
			Debug.Log("Change To Spotted");
			return PatrolSpottedStates.Spotted;
		}

		public void ChangeToAny()
		{
			Debug.Log("Set To Spotted");
			_stateMachine.InOut(PatrolSpottedStates.Spotted);
		}


	}
}
