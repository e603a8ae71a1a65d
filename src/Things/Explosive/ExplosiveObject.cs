/*
 * Passes this object's throw settings to an ExplosiveFabric. Explose takes a direction, picks the
 * launch point from Position or from this object, and calls the fabric's Create with the stored
 * type, forces, ground mask, prefab and sound.
 */
using Assets.Scripts.Enemy;
using Assets.Scripts.Enemy.Interfaces;
using Assets.Scripts.Interfaces;
using UnityEngine;
using Utils;

namespace Things.Explosive
{
	/// <summary>
	/// RequireComponent makes Unity add an ExplosiveFabric to this object, so the lookup in Explose
	/// normally finds one.
	/// </summary>
	[RequireComponent(typeof(ExplosiveFabric))]
	public class ExplosiveObject : MonoBehaviour
	{
		public ExplosiveTypes explosiveType;
		public float forward = 6f;
		public float up = 6f;
		public float pitchTime = 2f;
		public float force = 1f;
		public GameObject explosiveableObject;
		public LayerMask whatIsGround;
		public Transform firebalPrefab;
		public AudioClip breakingSound;
		public GameObject Position;
		private float _force;

		private IExplosiveObject _explosiveObject;

		public void Explose(float direction)
		{
			// GetComponentInChildren checks this object before its children, so the required
			// fabric here is the one used.
			var fabric = gameObject.GetComponentInChildren<ExplosiveFabric>();
			var pos = Position == null ? transform.position : Position.transform.position;
			if (fabric != null)
			{
				fabric.Create(explosiveType, forward, up, direction, pitchTime, force, pos, whatIsGround,
					explosiveableObject, breakingSound, firebalPrefab);
			}
		}
	}
}
