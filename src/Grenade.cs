/*
 * A thrown grenade that spins while it flies and explodes on contact with ground. After
 * Instantiate, Initialize sets the force and direction and calls Pitch to launch it. Update spins
 * it each unpaused frame and probes the groundCheck point. Low ground takes priority and uses
 * explosionGroundPrefab; ordinary ground uses explosionPrefab. Explode sets up an Explosion,
 * destroys the grenade, and sets a flag so that no further checks run.
 */
using System;
using Assets.Scripts.Enemy.Interfaces;
using Player;
using UnityEngine;
using Utils;

public class Grenade : MonoBehaviour, IExplosiveObject
{
	public float forward = 6f;
	public float up = 6f;
	public float direction = 1;
	public GameObject explosionPrefab;
	public GameObject explosionGroundPrefab;
	public float pitchTime = 2f;

	public bool grounded;
	public Transform groundCheck;
	public float groundRadius = 0.2f;
	public LayerMask whatIsGround;
	public LayerMask whatIsLowGround;
	public bool IgnoreHero;
	public bool IgnoreEnemy;

	private float _force;
	private bool _exploded;

	public Grenade() { }

	public Grenade(float forward, float up, float direction, GameObject explosionPrefab, float pitchTime, float force)
	{
		this.forward = forward;
		this.up = up;
		this.direction = direction;
		this.explosionPrefab = explosionPrefab;
		if (!explosionGroundPrefab)
		{
			explosionGroundPrefab = explosionPrefab;
		}

		this.pitchTime = pitchTime;
		_force = force;
	}

	public void Start()
	{

	}

	public void Update()
	{
		// When Time.timeScale is near zero, the frame is treated as paused, so there is no spin
		// and no ground check.
		if (transform == null || Math.Abs(Time.timeScale) < 0.01f)
		{
			return;
		}

		transform.Rotate(new Vector3(0, 0, 7));

		if (_exploded)
			return;

		// Low ground is tested before ordinary ground, so where both layers overlap,
		// explosionGroundPrefab wins.
		var lowGround = Physics2D.OverlapCircle(groundCheck.position, groundRadius, whatIsLowGround);
		if (lowGround)
		{
			Explode(explosionGroundPrefab);
		}
		else
		{
			var ground = Physics2D.OverlapCircle(groundCheck.position, groundRadius, whatIsGround);
			if (ground)
			{
				Explode(explosionPrefab);
			}
		}
	}

	public void Initialize(float force, int direction)
	{
		_force = force;
		this.direction = direction;
		Pitch();
	}

	public void Pitch()
	{
		var player = GameObject.FindGameObjectWithTag("Player");
		var heroController = player.GetComponent<HeroController>();

		enabled = true;
		// Horizontal speed adds the hero's current speed, so a moving thrower throws farther. For
		// example, with forward 6, heroSpeed 4, force 1 and direction -1, the speed is -11.
		var xImpulse = (forward + heroController.heroSpeed + _force) * direction;
		GetComponent<Rigidbody2D>().velocity = new Vector2(xImpulse, up);
	}

	private void Explode(GameObject prefab)
	{
		// The flag is set first, so later frames stop at the _exploded check and spawn no second
		// explosion.
		_exploded = true;
		var item = Instantiate(prefab);
		var explosion = item.GetComponent<Explosion>();
		explosion.IgnoreHero = IgnoreHero;
		explosion.IgnoreEnemy = IgnoreEnemy;
		// Marking the explosion as a Grenade makes it destroy itself after its TimeBeforeDestroy.
		explosion.explosiveType = ExplosiveTypes.Grenade;
		// Damage is applied at the grenade's position with a radius of 8, before the spawned
		// explosion is moved there.
		explosion.Execute(gameObject, gameObject.transform.position, 8f);
		explosion.transform.position = transform.position;
		explosion.transform.rotation = Quaternion.identity;
		Destroy(gameObject);
	}
}
