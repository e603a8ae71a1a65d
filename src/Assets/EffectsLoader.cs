/*
 * Spawns a randomly chosen effect prefab near the object tagged Player at random intervals. Each
 * frame, Update compares the time since the last spawn with a new whole-number threshold from 5 to
 * 29 seconds. Because the threshold is drawn again every frame, a spawn can happen on any frame
 * once 5 seconds have passed. When the check passes, Update calls Execute and restarts the clock.
 * Execute picks the prefab and places each copy through GetRandomPosition.
 */
using UnityEngine;

namespace Assets
{
	public class EffectsLoader : MonoBehaviour
	{
		public GameObject[] EffectPrefabs;

		private float _lastTime;

		// Start is called before the first frame update
		private void Start()
		{
			_lastTime = Time.time;
		}

		// Update is called once per frame
		private void Update()
		{
			// The integer overload of Random.Range excludes its upper bound, so the threshold is 5
			// to 29.
			if (Time.time - _lastTime >= Random.Range(5, 30))
			{
				Execute();
				_lastTime = Time.time;
			}
		}

		private void Execute()
		{
			var player = GameObject.FindGameObjectWithTag("Player");

			var effectsIndex = Random.Range(0, EffectPrefabs.Length);
			var currentEffect = EffectPrefabs[effectsIndex];
			// The check uses the prefab's name, not the clone's name, so it matches the prefab
			// exactly as it is named in EffectPrefabs.
			if (currentEffect.name == "salut_effect")
			{
				// Copies of this effect are centred 7 units above the player and scattered up to
				// 15 units to either side and 2 units up or down.
				var startPosition = player.transform.position;
				startPosition.y = player.transform.position.y + 7;
				var position = GetRandomPosition(startPosition, 2, 15);
				Instantiate(currentEffect, position, Quaternion.identity);

				position = GetRandomPosition(startPosition, 2, 15);
				Instantiate(currentEffect, position, Quaternion.identity);
				
				position = GetRandomPosition(startPosition, 2, 15);
				Instantiate(currentEffect, position, Quaternion.identity);
			}
			else
			{
				// Other effects keep the player's height exactly and are spread up to 20 units
				// sideways.
				var position = GetRandomPosition(player.transform.position, 0, 20);
				var newParticleSystem = Instantiate(currentEffect, position, Quaternion.identity);
				// The integer Random.Range gives a tilt of 0 to 9 degrees.
				newParticleSystem.transform.Rotate(0, 0, Random.Range(0,10));
			}
		}

		/// <summary>
		/// The player's Vector3 is narrowed to a Vector2 here, so z is dropped and each spawn lands
		/// at z = 0. For example, a start of (10, 3) with dimensions 2 and 15 gives x in [-5, 25]
		/// and y in [1, 5].
		/// </summary>
		private Vector2 GetRandomPosition(Vector2 startPosition, float verticalDimension, float horizontalDimension)
		{
			startPosition.x = Random.Range(startPosition.x - horizontalDimension, startPosition.x + horizontalDimension);
			startPosition.y = Random.Range(startPosition.y - verticalDimension, startPosition.y + verticalDimension);
			return startPosition;
		}
		
		private Vector2 GetPosition(float xPosition, int topDimension = 0)
		{
			var xRandomDimension = Random.Range(-15, 20);
			var yRandomDimension = Random.Range(-1, 2) + topDimension;

			return new Vector2(xPosition + xRandomDimension, 10 + yRandomDimension);
		}
	}
}
