/*
 * Damages health owners within a radius with a fixed amount. Execute gathers tagged colliders in
 * the circle, honouring the IgnoreEnemy and IgnoreHero flags, and maps each one to an IHealth on
 * the collider or its parents. It then deals MaxDamage once to each owner that is not already
 * dead. Update destroys a grenade-type explosion TimeBeforeDestroy seconds after it starts.
 */
using System.Collections.Generic;
using System.Linq;
using Enemy.Utils;
using Assets.Scripts.Interfaces;
using UnityEngine;

public class Explosion : MonoBehaviour
{
	public bool IgnoreHero;
	public ExplosiveTypes explosiveType;
	public bool IgnoreEnemy;
	private float _timer;
	private float radius = 5.0f;
	private float power = 50f;
	private float _explosiveLift = 1f;
	public float TimeBeforeDestroy = 0.5f;
	public int MaxDamage = 100;

	private void Update()
	{
		if (explosiveType == ExplosiveTypes.Grenade)
		{
			_timer += Time.deltaTime;
			if (_timer >= TimeBeforeDestroy)
			{
				Destroy(gameObject);
			}
		}
	}

	public void Execute(GameObject parent, Vector3 point, float radius)
	{
		Shake.Do();
		// A zero point means "use the parent's position", so the world origin cannot be passed as
		// an explicit centre.
		var explosionPos = (Vector2) (point == Vector3.zero ? parent.transform.position : point);
		// The radius argument is used here, not the field of the same name.
		var colliders = Physics2D.OverlapCircleAll(explosionPos, radius);
		var objectsToCheck = colliders.Where(c =>
			(c.CompareTag("Enemy") && !IgnoreEnemy) ||
			(c.CompareTag("Player") && !IgnoreHero) ||
			c.CompareTag("Destroyable") ||
			c.CompareTag("Boss")
		);
		
		var damaged = new List<IHealth>();
		// Health owners already hit are skipped, so each is damaged only once, however many
		// colliders of it or its children are in range.
		foreach (var c in objectsToCheck)
		{
			var hit = c.GetComponent<IHealth>();
			if (hit == null)
			{
				hit = c.GetComponentInParent<IHealth>();
			}

			if (hit != null && !damaged.Contains(hit))
			{
				// An owner is recorded before the IsDead check, so dead owners are also listed in
				// the log below.
				damaged.Add(hit);
				if (!hit.IsDead)
				{
					hit.TakeDamage(MaxDamage, DeathType.NotSet);
				}
			}
		}

		foreach (var c in damaged)
		{
			Debug.Log($"Distincted {((Component) c).name}");
		}
	}
}
