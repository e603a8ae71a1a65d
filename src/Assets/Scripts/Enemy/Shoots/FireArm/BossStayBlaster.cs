/*
 * Fires a sweeping burst of bullets for a boss. ShootMany switches to Play and uses DOTween to
 * move a copy of PointStart to PointEnd over 0.8 seconds. While playing, Update fires from Eye
 * toward the moving aim about every 0.1 seconds, and the tween's completion stops the firing.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Utils;
using Random = System.Random;
using Sound = Utils.Sound;

namespace Assets.Scripts.Enemy.Shoots.FireArm
{
	public  class BossStayBlaster: MonoBehaviour 
	{
		protected enum State 
		{
			Play,Stop
		}

		public GameObject Eye, PointStart, PointEnd;
		public GameObject Bullet;

		public float Speed = 30;
		private const int DAMAGE_TO_HERO = 10;

		public AudioClip AttackAudio;
		public AudioClip weakStatePhrase;
		private State _state;
		private float _timer;
		Transform _aim;

		void Start()
		{
			Debug.Log("FireArmBlaster Active");
			_state = State.Stop;
		}

	    private void Shoot()
	    {
		  
		    Sound.PlayClipAt (AttackAudio, Eye.transform.position);


			// The direction is flattened to 2D and normalised, so every bullet travels at Speed,
			// 30 units per second by default, whatever the distance to the aim.
			Vector2 direction = _aim.position - Eye.transform.position;
			direction.Normalize (); // just unit vector
		    Quaternion rot = Quaternion.LookRotation (direction);
		    rot.w = rot.z = 0;

		    var bulletInstance = Instantiate(Bullet,Eye.transform.position, rot);
		    bulletInstance.GetComponent<Rigidbody2D> ().velocity = direction * Speed;
	    }


		void Update() 
		{
			if (_state == State.Stop) 
				return;
			_timer += Time.deltaTime;
			if (_timer > 0.1f) 
			{
				Shoot ();
				_timer = 0f;
			} 
		
		}
		public void ShootMany()
		{
			_state = State.Play;
			// The aim is a copy of PointStart, so moving it leaves the original start point in
			// place; the copy is destroyed when its sweep ends.
			var aim = _aim = Instantiate (PointStart.transform);

			Vector3 endPoint = PointEnd.transform.position;

			_aim.DOMove (endPoint, 0.8f).OnComplete(() =>
			{
				_state = State.Stop;
				Destroy(aim.gameObject);
				if (weakStatePhrase)
				{
					Sound.PlayClipAt (weakStatePhrase, transform.position);
				}
		    });
			
	    }
	}
}
