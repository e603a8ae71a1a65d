/*
 * A fire area that damages the damageable object inside it and removes itself after a delay.
 * Entering the trigger deals damage at once. Stay callbacks repeat that damage whenever the shared
 * timer reaches timeBeforeTakeDemage. Update destroys the fire after TimeBeforeDestroy seconds,
 * unless that value is zero or negative, in which case it stays forever.
 */
using Assets.Scripts.Interfaces;
using UnityEngine;

public class MolotovExplosion : MonoBehaviour
{
	public float TimeBeforeDestroy = 10f;
	public float demage = 1;
	public float timeBeforeTakeDemage = 2f;
	public float fading = 0.25f;

	public Animator animator;

	private float _timer;
	private IHealth health;
	private float timerBeforeTakeDemage = 0;

	private void Update()
	{
		_timer += Time.deltaTime;
		if (TimeBeforeDestroy <= 0)
		{
			return;
		}
		if (_timer >= TimeBeforeDestroy)
		{
			Destroy(gameObject);
		}

		if (_timer >= fading)
		{

		}
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		// Only the last damageable object to enter is remembered, so the repeated damage goes to
		// that one alone, until it leaves.
		var entered = other.GetComponent<IHealth>();
		if (entered != null)
		{
			health = entered;
			health.TakeDamage(demage, DeathType.NotSet);
		}
	}

	private void OnTriggerExit2D(Collider2D other)
	{
		// Only the remembered object leaving clears it; other colliders leaving change nothing.
		if (other.GetComponent<IHealth>() == health)
		{
			health = null;
		}
	}

	private void OnTriggerStay2D(Collider2D other)
	{
		// The timer advances on every stay callback from any collider, even while nothing is
		// remembered, and resets only when damage is dealt.
		timerBeforeTakeDemage += Time.deltaTime;
		if(health != null && timerBeforeTakeDemage >= timeBeforeTakeDemage)
		{
			timerBeforeTakeDemage = 0;
			health.TakeDamage(demage, DeathType.NotSet);
		}
	}
}
