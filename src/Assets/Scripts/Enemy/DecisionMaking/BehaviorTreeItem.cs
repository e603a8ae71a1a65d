/*
 * Base for behaviour nodes: Next chooses the node to run after this one, while the Interact
 * methods apply the node's effect to an object and to its animator.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Enemy.DecisionMaking
{
	public abstract class BehaviorTreeItem
	{
		public abstract string Name { get; }

		public abstract BehaviorTreeItem Next();

		public abstract void InteractWithGameObject(GameObject gameObject);

		public abstract void InteractWithAnimator(Animator animator);

		public abstract int GetDirection();

		public List<BehaviorTreeItem> Children
		{ get; set; }

		internal virtual void AttackActivate()
		{
		}

		internal virtual void StopAttack()
		{
		}
	}
}
