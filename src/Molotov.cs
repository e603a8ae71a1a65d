/*
 * A thrown Molotov that spins in flight and bursts into fire on touching ground. ExplosiveFabric
 * calls Initialize on the source object, so the copy starts with those values. Start then calls
 * Pitch, which plays the throw sound and sets the velocity. Each unpaused frame, Update spins the
 * bottle and tests a tiny circle at groundCheck. On a hit, it plays the break sound and
 * FireExplode spawns the fire prefab and destroys the bottle.
 */
using System;
using Assets.Scripts.Enemy;
using Assets.Scripts.Enemy.Interfaces;
using UnityEngine;
using Utils;

public class Molotov : MonoBehaviour, IExplosiveObject
{
	public float forward = 6f;
	public float up = 6f;
	public float direction = 1;
	public float pitchTime = 2f;
	public float force = 0;
	private float groundRadius = 0.002f;
	public Transform groundCheck;
	public LayerMask whatIsGround;
	public AudioClip breakingSound;
	public AudioClip throwSound;
	public Transform fireExplosionPrefab;

	public Molotov() { }

	public void Start()
	{
		// The component is disabled and then enabled again by Pitch, so it ends up enabled.
		enabled = false;
		Pitch();
	}

	public void Update()
	{
		if (transform == null || Math.Abs(Time.timeScale) < 0.01f)
		{
			return;
		}

		transform.Rotate(new Vector3(0, 0, 7));

		if (GroundCheck())
		{
			PlayBreakingSound();
			FireExplode();
		}
	}

	public void Pitch()
	{
		if (throwSound != null)
		{
			var pos = gameObject.transform.position;
			Utils.Sound.PlayClipAt(throwSound, pos);
		}

		enabled = true;
		// For example, with forward 6, force 2 and direction -1, the bottle flies at x = -8 and y
		// = up.
		var xImpulse = (forward + force) * direction;
		GetComponent<Rigidbody2D>().velocity = new Vector2(xImpulse, up);
	}

	public void Initialize(float forward, float up, float direction, float pitchTime, float force, LayerMask whatIsGround, AudioClip breakAudioClip, Transform fireballPrefab)
	{
		this.forward = forward;
		this.up = up;
		this.direction = direction;
		this.pitchTime = pitchTime;
		this.force = force;
		this.whatIsGround = whatIsGround;
		this.breakingSound = breakAudioClip;
		fireExplosionPrefab = fireballPrefab;
	}

	private void FireExplode()
	{
		var pos = new Vector3(transform.position.x, transform.position.y, transform.position.z);
		var boxCollider = GetComponent<Collider2D>();
		if (boxCollider != null)
		{
			var bound = boxCollider.bounds;
			// The fire is placed by the collider's height: with y 5 and a bounds height of 1, it
			// spawns at y 7.
			pos = new Vector3(pos.x, pos.y - bound.size.y + 3, pos.z);
		}

		var fire = Instantiate(fireExplosionPrefab, pos, Quaternion.identity);
		var particle = fire.GetComponent<ParticleSystem>();
		// The particle system is started only if it is not already playing from its own settings.
		if (!particle.isPlaying)
		{
			particle.Play();
		}

		Destroy(gameObject);
	}

	private void PlayBreakingSound()
	{
		if (breakingSound != null)
		{
			var pos = gameObject.transform.position;
			Utils.Sound.PlayClipAt(breakingSound, pos);
		}
	}

	private bool GroundCheck()
	{
		// The radius of 0.002 makes this almost a point test at groundCheck.
		return Physics2D.OverlapCircle(groundCheck.position, groundRadius, whatIsGround);
	}
}
