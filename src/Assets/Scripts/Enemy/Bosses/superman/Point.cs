/*
 * A marker that follows the player horizontally and moves from Watching to Sleep to Danger while
 * the player stays within 0.1 units of its x. Update moves it and picks the transitions. Changes
 * into or out of Sleep are delayed with Invoke, and _isChanging freezes Update until the invoked
 * method rechecks the player's distance and clears it. In Danger it pulses its scale while the
 * player stays in range.
 */
using UnityEngine;
using System;
using Assets;

namespace Assets.Scripts.Enemy.Bosses.superman
{
public class Point : MonoBehaviour {
	
	[SerializeField]
	private PointStates _state = PointStates.Watching;
	
	const float MOVE_SPEED = 1f;
	const float DIMENSION = 0.1f;
	const float DIMENSION_WAKEUP = 0.5f;
	const float MAX_GROW_SIZE = 1.6f;
	float _timer;
	bool _isGrowing = false;
	private bool _isChanging = false;

	void OnEnable () {
		_state = PointStates.Watching;
		transform.localScale = new Vector2(1f, 1f);
	}

	public void Update () {
		_timer += Time.deltaTime;
		if (!isActiveAndEnabled || _isChanging)
			return;

		var player = GameObject.FindGameObjectWithTag("Player");
		if (Math.Abs(transform.position.x - player.transform.position.x) < DIMENSION) {
			switch(_state) {
				case PointStates.Sleep: 
				_isChanging = true;
				Invoke("SetToDanger", 0.5f);
				return;
				default: break;
			}
			if (_state == PointStates.Watching) {
				_state = PointStates.Sleep;
				return;
			}
			if (_state == PointStates.Danger && _timer > 0.02f) {
				var scale = transform.localScale;
				if (scale.x >= MAX_GROW_SIZE){
					_isGrowing = false;
				}
				// Scale x rises in 0.1 steps until it reaches 1.6, then falls back toward 1. Scale
				// y moves by twice as much on each step.
				if (scale.x <= 1) {
					_isGrowing = true;
				}
				scale.x += _isGrowing ? 0.1f : -0.1f;
				scale.y += _isGrowing ? 0.2f : -0.2f;
				transform.localScale = scale;
				return;
			}
		}
		switch(_state) {
			case PointStates.Sleep: 
			_isChanging = true;
			Invoke("StateToWatching", 1f);
			break;
			default: break;
		}
		if (_state == PointStates.Watching || _state == PointStates.Danger) {
            var nextPosition = new Vector2(player.transform.position.x, transform.position.y);
            // The step is a fixed third of a unit per frame toward the player's x and is not
            // scaled by frame time. The y position is left unchanged.
            transform.position = Vector2.MoveTowards (transform.position, nextPosition, MOVE_SPEED/3);
		}
	}
	public PointStates GetState () {
		return _state;
	}

	void StateToWatching() {
		var player = GameObject.FindGameObjectWithTag("Player");
		if (Math.Abs(transform.position.x - player.transform.position.x) > DIMENSION_WAKEUP && _state == PointStates.Sleep) {
			_state = PointStates.Watching;
		}
		_isChanging = false;
	}
	void SetToDanger() {
		var player = GameObject.FindGameObjectWithTag("Player");
		if (Math.Abs(transform.position.x - player.transform.position.x) < DIMENSION && _state == PointStates.Sleep) {
			_state = PointStates.Danger;
		}
		_isChanging = false;
	}
}
}
