/*
 * Activate deals MaxDamage once to each living health owner whose tagged collider lies within
 * radius of ExplosionPosition.
 */
using System.Linq;
using Enemy.Utils;
using Assets.Scripts.Interfaces;
using UnityEngine;

namespace Things.Effects
{
	public class ExplosionNew : MonoBehaviour
	{
		public float radius = 2f;
		public int MaxDamage = 100;
		public GameObject ExplosionPosition;

		public void Activate()
		{
			// When no position object is set, the explosion centres on its own object.
			if (!ExplosionPosition)
			{
				ExplosionPosition = gameObject;
			}

			var point = ExplosionPosition.transform.position;
			// The debug line runs diagonally from the centre to show the radius in the Scene view.
			Debug.DrawLine(point, new Vector2(point.x + radius, point.y + radius));
			Shake.Do();
			var all = Physics2D.OverlapCircleAll(point, radius);
			// Objects with several colliders are counted once by grouping on the object, so separate
			// objects that share a name are each hit.
			var objects = all
				.Where(c => c.CompareTag("Enemy") || c.CompareTag("Player") || c.CompareTag("Destroyable") ||
				            c.CompareTag("Boss"))
				.GroupBy(c => c.gameObject)
				.Select(group => group.FirstOrDefault());
			
			foreach (var obj in objects)
			{
				if (!obj)
				{
					continue;
				}
				
				// Health is looked up only on the collider's own object, not its parents. An
				// object with no IHealth there, or one that is already dead, is skipped.
				var healthTemp = obj.GetComponent<IHealth>();
				if (healthTemp == null || healthTemp.IsDead)
				{
					continue;
				}
				
				Debug.Log($"Take damage from:{obj.gameObject.name}, damage:{MaxDamage}");
				healthTemp.TakeDamage(MaxDamage, DeathType.NotSet);
			}
		}
	}
}
