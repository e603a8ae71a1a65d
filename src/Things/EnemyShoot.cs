/*
 * An enemy bullet that flies horizontally toward the player and deals damage on contact. Start
 * records the start position, aims, rotates and sets the velocity. SetVerticalDimension adds
 * vertical speed only if it is called before Start runs. OnTriggerEnter2D handles bulletproof,
 * destroyable and player targets. The bullet is removed once no camera renders it.
 */
using Assets.Scripts.Interfaces;
using Player;
using UnityEngine;

namespace Things
{
	public class EnemyShoot : MonoBehaviour
	{
		public bool FixedDirection;
		protected Vector3 startPosition;
		public float forward = 6f;    
		public float up = 6f;
		public float direction = 1f;
		public float HorizontalImpulse = 45f;
		public int Damage = 2;
		public bool Falling;
		private GameObject player;
		private HeroController controller;
		private float _verticalDimension;

		private void Start()
		{
			var player = GameObject.FindGameObjectWithTag("Player");
			// Subclasses such as EnemyShotgunShoot measure travel distance from this recorded
			// point.
			startPosition = transform.position;
			if (!FixedDirection)
			{
				// A bullet to the right of the player gets -1. For example, at x 10 against a
				// player at x 4, it flies at -45 with the default HorizontalImpulse.
				direction = transform.position.x - player.transform.position.x > 0 ? -1 : 1;
			}
			var xImpulse = HorizontalImpulse * direction;
			var yImpulse = 0;
			var randomValue = 0;
			// The sprite is turned 180 degrees when the bullet moves right, and left unturned when
			// it moves left.
			var rotationAngle = GetRotation(xImpulse, yImpulse);

			transform.Rotate(0, 0, rotationAngle + randomValue);
			// The only vertical speed comes from _verticalDimension.
			GetComponent<Rigidbody2D>().velocity = new Vector2(xImpulse + randomValue, yImpulse + randomValue + _verticalDimension);
		}

		public void SetVerticalDimension(float dimension)
		{
			_verticalDimension = dimension;
		}
		
		private float GetRotation(float xImpulse, int yImpulse)
		{
			if (xImpulse > 0)
			{
				return 180;
			}
			else
			{
				return 0;
			}
		}

		void OnTriggerEnter2D(Collider2D obj)
		{
			if (obj.gameObject.CompareTag("Bulletproof"))
			{
				Destroy(gameObject);
			}
			if (obj.gameObject.CompareTag("Destroyable"))
			{
				var healthTemp = obj.gameObject.GetComponent<IHealth>();
				if (healthTemp != null && !healthTemp.IsDead)
				{
					// Destroyable targets always take 5 damage, whatever Damage is set to.
					healthTemp.TakeDamage(5);
				}
				Destroy(gameObject);
			}
			if (obj.gameObject.tag == "Player")
			{
				var healthTemp = obj.gameObject.GetComponent<IHealth>();
				// Players take Damage. When Falling is set, the health is cast to PlayerHealth and
				// knocked down as well.
				healthTemp.TakeDamage(Damage);
				if (Falling)
				{
					((PlayerHealth)healthTemp).Falling();
				}
				Destroy(gameObject);
			}
			// Destroy is deferred to the end of the frame, so this log still runs after a hit.
			Debug.Log(obj.gameObject.name);
		}

		private void OnBecameInvisible()
		{
			Destroy(gameObject);
		}
	}
}
