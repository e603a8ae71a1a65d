/*
 * A timed state machine for the hot dog's attack cycle, read through Make by the attack behaviour.
 * Each frame, Update adds to one shared timer and steps Idle to Prepare, Attack, GoBack, then
 * Prepare again, resetting the timer at each step. Any indicator in danger forces Idle. Indicators
 * are attached only through Initialize; without it, danger is never checked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scripts.Enemy.DecisionMaking
{

	public class HotDogSpottedDecisionMaker : MonoBehaviour, IDecisionMaker<HotDogBehaviourState>
	{
		private List<IDangerIndicator> _indicators;
		bool _canGo;
		HotDogBehaviourState _state;
		float _timer;
		const float TIME_ACCELERATE = 2;
		const float TIME_ATTACK = 2;
		const float TIME_GOBACK = 1.6f;
		const float EXIT_TIME = 2;

		public HotDogSpottedDecisionMaker Initialize(List<IDangerIndicator> indicators)
		{
			_indicators = indicators;
			foreach (var item in _indicators)
			{
				// Indicators are only subscribed when Initialize is used.
				item.OnDanger += Item_OnDanger;
			}
			return this;
		}


		internal void Set (HotDogBehaviourState state)
		{
			_state = HotDogBehaviourState.Attack;
		}

		void Item_OnDanger(object sender, EventArgs e)
		{
			_canGo = false;
		}


		void Update () 
		{
			_timer += Time.deltaTime;
			if (_indicators != null)
			{
				// The timer keeps running during danger. If the danger lasts over 2 seconds,
				// Prepare follows on the first frame after it ends.
				if (_indicators.Any(c => c.IsInDanger))
				{
					Debug.Log("It Is In Dangerous");
					_state = HotDogBehaviourState.Idle;
					return;
				}
			}
			if (_state == HotDogBehaviourState.Idle && _timer > TIME_ACCELERATE){
				_state = HotDogBehaviourState.Prepare;
				_timer = 0;
			}
			else if (_state == HotDogBehaviourState.Prepare && _timer > TIME_ACCELERATE){
				_state = HotDogBehaviourState.Attack;
				_timer = 0;
			}
				
			if (_state == HotDogBehaviourState.Attack && _timer > TIME_ATTACK) {
				_state = HotDogBehaviourState.GoBack;
				_timer = 0;
			}
			if (_state == HotDogBehaviourState.GoBack && _timer > TIME_GOBACK) {
				_state = HotDogBehaviourState.Prepare;
				_timer = 0;
			}
			
		}

		/// <summary>
		/// Starts a charge at once from any state and restarts its 2-second duration.
		/// </summary>
		internal void AttackActivate ()
		{
			_state = HotDogBehaviourState.Attack;
			_timer = 0;
		}

		internal void StopAttack ()
		{
			// Only a running charge is cut short into the retreat, which runs its full time.
			if (_state == HotDogBehaviourState.Attack)
			{
				_state = HotDogBehaviourState.GoBack;
				_timer = 0;
			}
		}

		public virtual HotDogBehaviourState Make()
		{
			return _state;
		}
		public void ChangeToAny()
		{
			
		}
	}
}
