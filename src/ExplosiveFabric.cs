/*
 * Launches a thrown explosive from stored settings. Create copies all of its arguments into fields
 * and branches on the explosive type. A Grenade is spawned at once. A Molotov is delayed by
 * pitchTime through Invoke, and because Invoke passes no arguments, ShowMolotovLog reads the
 * stored fields back. Any other type does nothing.
 */
using UnityEngine;
using Utils;

public class ExplosiveFabric : MonoBehaviour
{
	private float forward;
	private float up;
	private float direction;
	private float pitchTime;
	private float force;
	private Vector3 position;
	private LayerMask whatIsGround;
	private GameObject explosiveableObject;
	private AudioClip breakAudioClip;
	private Transform fireballPrefab;

	public void Create(ExplosiveTypes type, float forward, float up, float direction, float pitchTime, float force,
		Vector3 position, LayerMask whatIsGround, GameObject explosiveableObject, AudioClip breakAudioClip,
		Transform fireballPrefab)
	{
		this.forward = forward;
		this.up = up;
		this.direction = direction;
		this.pitchTime = pitchTime;
		this.force = force;
		this.position = position;
		this.whatIsGround = whatIsGround;
		this.explosiveableObject = explosiveableObject;
		this.breakAudioClip = breakAudioClip;
		this.fireballPrefab = fireballPrefab;
		switch (type)
		{
			case ExplosiveTypes.Molotov:
				// Invoke looks the method up by its name string, so this call depends on the name
				// ShowMolotovLog.
				Invoke("ShowMolotovLog", pitchTime);
				break;

			case ExplosiveTypes.Grenade:
				InitGrenade(forward, up, direction, position, force, explosiveableObject);
				break;
		}
	}

	void ShowMolotovLog()
	{
		InitMolotov(forward, up, direction, pitchTime, force, position, whatIsGround, explosiveableObject, breakAudioClip, fireballPrefab);
	}
	
	private static void InitMolotov(float forward, float up, float direction, float pitchTime, float force, Vector3 position,
		LayerMask whatIsGround, GameObject explosiveableObject, AudioClip breakAudioClip, Transform fireballPrefab)
	{
		if (explosiveableObject != null)
		{
			// The Molotov is initialised on the source object before it is copied, so the new
			// instance carries those values.
			var molotov = explosiveableObject.GetComponent<Molotov>();
			if (molotov != null)
			{
				// The spawn point is 3 units above the position and one unit in the throw
				// direction.
				var placement = position;
				placement.y += 3;
				placement.x += direction * 1;
				molotov.Initialize(forward, up, direction, pitchTime, force, whatIsGround, breakAudioClip, fireballPrefab);
				GameObject instance =
					Instantiate(explosiveableObject, placement, Quaternion.identity);
				instance.GetComponent<Rigidbody2D>().velocity = new Vector2(force, 10);
			}
		}
	}

	private static void InitGrenade(float forward, float up, float direction, Vector3 position, float force, GameObject explosiveableObject)
	{
		if (explosiveableObject != null)
		{
			var placement = position;
			// Grenades spawn 4 units above the given position.
			placement.y += 4;
			GameObject instance =
				Instantiate(explosiveableObject, placement, Quaternion.identity);
			var grenade = instance.GetComponent<Grenade>();
			if (grenade != null)
			{
				// Casting to int truncates the direction, so -1.0 becomes -1 and 0.5 becomes 0.
				grenade.Initialize(force, (int) direction);
			}
		}
	}
}
