/*
 * Spawns rabbit enemies while the hat is activated. Update calls Execute every 2 seconds, and only
 * while _activated is set. Execute fires the Attack animation trigger when the Animator has that
 * parameter, then schedules CreateItem half a second later. CreateItem spawns a rabbit, turns it,
 * and plays the attack sound. Reset hides the object and restores its health.
 */
using Assets.Scripts.Enemy;
using Assets.Scripts.Enemy.Interfaces;
using Assets.Scripts.Interfaces;
using Assets.Scripts.Utils;
using UnityEngine;
using Utils;

namespace Assets.Scripts.Things.EnemyGenerator
{
	public class Hat : ActivatingObject
	{
		private const string ATTACK_TRIGGER = "Attack";
		public GameObject RabbitPrefab;
		public Animator Animator;
		public GameObject ActivatorPoint;

		private float _lastTime;
		private bool _activated;

		public AudioClip attackSound;
		
		private void Start()
		{
			// The clock starts at Start, not at Activate, so an activation more than 2 seconds
			// later spawns on its first active frame.
			_lastTime = Time.time;
		}

		public override void Activate()
		{
			gameObject.SetActive(true);
			_activated = true;
			base.Activate();
		}

		public override void Deactivate()
		{
			_activated = false;
		}

		public override void Reset()
		{
			gameObject.SetActive(false);
			_activated = false;
			GetComponent<IHealth>().Reset();
			base.Reset();
		}

		private void Update()
		{
			if (!_activated)
			{
				return;
			}
			if (Time.time - _lastTime >= 2)
			{
				Execute();
				_lastTime = Time.time;
			}
		}

		public void Execute()
		{
			if (Animator && Animator.ContainsParam(ATTACK_TRIGGER))
			{
				Animator.SetTrigger(ATTACK_TRIGGER);
			}

			// Invoke finds the method by its string name, so renaming CreateItem breaks this call
			// without a compile error.
			Invoke("CreateItem", 0.5f);
		}
			
		private void CreateItem()
		{
			Debug.Log(name + " generate: " + RabbitPrefab.name);
			// The default spawn point is 3 units above the hat; when ActivatorPoint is set, its
			// position is used instead.
			var generatePoint = new Vector2(gameObject.transform.position.x,
				gameObject.transform.position.y + 3);
			if (ActivatorPoint)
			{
				generatePoint = ActivatorPoint.transform.position;
			}

			var rabbit = Instantiate(RabbitPrefab, generatePoint, Quaternion.identity);
			rabbit.GetComponent<IChangeDirectionByEvents>().ChangeDirection();
			attackSound.PlayClipAt(transform.position);
		}
	}
}
