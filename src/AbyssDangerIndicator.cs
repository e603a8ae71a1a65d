/*
 * Each physics step casts a ray 10 units along the object's local down axis against the layer
 * named "main". A miss sets the danger flag and a later hit clears it.
 */
using System;
using UnityEngine;
using Assets.Scripts.Enemy.DecisionMaking;

public  class AbyssDangerIndicator : MonoBehaviour, IDangerIndicator
{
	public LayerMask WhatIsFloor;

	bool _isInDanger;
	public bool IsInDanger
	{ 
		get { return _isInDanger; } 	
	}

	public event EventHandler OnDanger;

	// Use this for initialization
	void Start () 
	{
	    
	}

	private void FixedUpdate()
	{
		var direction = transform.TransformDirection(Vector2.down);
		var isMainFloor = Physics2D.Raycast(transform.position, direction, 10, 1 << LayerMask.NameToLayer("main"));
		// The event is raised only on the step that enters danger, not on every step without floor
		// beneath.
		if (!isMainFloor && !_isInDanger)
		{
			_isInDanger = true;
			if(OnDanger != null)
				OnDanger(this, EventArgs.Empty);
		}
		if (isMainFloor && _isInDanger)
		{
			_isInDanger = false;
		}
		Debug.DrawRay(transform.position, direction, Color.blue, 20);
	}
}
