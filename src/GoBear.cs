using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Enemy.DecisionMaking;
using Assets.Scripts.Enemy.Utils;
using Assets.Scripts.Utils;
using UnityEngine;
using Zenject;
using Assets.Scripts.Base;

/// <summary>
/// Decides between stopping and patrolling from the danger indicators only.
/// </summary>
public class GoBear : MonoBehaviour, IDecisionMaker<PatrolSpottedStates>
{
	[Inject] readonly StateMachine<PatrolSpottedStates> _stateMachine = new StateMachine<PatrolSpottedStates>();
	[Inject] public IPlayerFinder PlayerFinder = new PlayerFinder();
	private List<IDangerIndicator> _indicators;
	public event EventHandler DangerIndicatorOccured;

	/// <summary>
	/// Unity does not call constructors with parameters on components; the list is set only when
	/// this is built by hand.
	/// </summary>
	public GoBear(List<IDangerIndicator> indicators)
	{
		_indicators = indicators;
	}

	public PatrolSpottedStates Make()
	{
		// One indicator in danger is enough to stop; a GoBear added as a component has no list and
		// always patrols.
		if (_indicators != null && _indicators.Any(c => c.IsInDanger)) return PatrolSpottedStates.Stop;
		return PatrolSpottedStates.Patrol;
	}

	public void ChangeToAny()
	{
		
	}
}
