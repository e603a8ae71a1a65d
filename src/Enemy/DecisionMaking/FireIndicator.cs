using System;
using UnityEngine;
using Assets.Scripts.Enemy.DecisionMaking;

namespace Enemy.DecisionMaking
{
	/// <summary>
	/// Reports danger while a trigger tagged Projectile or colliderFireball overlaps.
	/// </summary>
	public  class FireIndicator : MonoBehaviour, IDangerIndicator
	{
		public LayerMask WhatIsFloor;

		bool _isInDanger;
		public bool IsInDanger
		{ 
			get { return _isInDanger; } 	
		}

		public event EventHandler OnDanger;

		void OnTriggerEnter2D (Collider2D obj)
		{
			var isInFire = obj.gameObject.CompareTag ("Projectile") || obj.gameObject.CompareTag ("colliderFireball");
			// OnDanger fires only on the change from safe to danger.
			if (_isInDanger != isInFire && isInFire) 
			{ 
				if(OnDanger != null)
					OnDanger(this, EventArgs.Empty);
			}
			// A non-fire trigger entering keeps the flag as it was.
			_isInDanger = _isInDanger || isInFire;
		}
			
		void OnTriggerExit2D (Collider2D obj)
		{
			// Leaving a fire trigger clears danger; leaving anything else keeps the flag as it was.
			var isInFire = _isInDanger && !(obj.gameObject.CompareTag ("Projectile") || obj.gameObject.CompareTag ("colliderFireball"));
			_isInDanger = isInFire;
		}
	}
}
