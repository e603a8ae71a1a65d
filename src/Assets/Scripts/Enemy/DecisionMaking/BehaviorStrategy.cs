/*
 * Holds the active behaviour node. Each Tick replaces it with whatever that node's Next returns,
 * which may be the node itself.
 */
using UnityEngine;
using System.Security.Principal;
using Assets.Scripts.Enemy;
using Enemy.DecisionMaking;
using UnityEngine.EventSystems;


namespace Assets.Scripts.Enemy.DecisionMaking
{
	public class BehaviorStrategy
	{

		
		public BehaviorTreeItem Current
		{ get; set; }

		public void Tick()
		{
			Current = Current.Next();
		}
	}
}
