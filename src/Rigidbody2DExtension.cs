/*
 * Adds 2D explosion pushes to Rigidbody2D, scaling force linearly from full at the blast point to
 * zero at the radius.
 */
using UnityEngine;

public static class Rigidbody2DExtension
{
	public static void AddExplosionForce(this Rigidbody2D body, float explosionForce, Vector3 explosionPosition, float explosionRadius)
	{
		var dir = (body.transform.position - explosionPosition);
		// Past the radius the falloff turns negative: distance 15 with radius 10 gives -0.5.
		float falloff = 1 - (dir.magnitude / explosionRadius);
		body.AddForce((dir.normalized * explosionForce * falloff));
	}
	
	public static void AddExplosionForce(this Rigidbody2D body, float explosionForce, Vector3 explosionPosition, float explosionRadius, float upliftModifier)
	{
		var dir = (body.transform.position - explosionPosition);
		float falloff = 1 - (dir.magnitude / explosionRadius);
		var forceVector = dir.normalized * explosionForce * falloff;
		body.AddForce(forceVector);

		// Uplift depends on upliftModifier, not distance: modifier 2 with radius 10 gives 0.8 of
		// explosionForce upward.
		falloff = 1 - (upliftModifier / explosionRadius);
		var upVector = Vector2.up * explosionForce * falloff;
		body.AddForce(upVector);
	}
}
