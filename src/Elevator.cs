/*
 * Pushes Player- and Enemy-tagged objects inside the trigger sideways by Speed units per step; a
 * negative Speed pushes left.
 */
using UnityEngine;

public class Elevator : MonoBehaviour
{
	private const float DELTA_TIME = 0.01f;
	public float Speed = 0.2f;
	private float _timer;

	private void OnTriggerStay2D(Collider2D collision)
	{
		// One timer is shared by every collider in the trigger, and the push only happens on the
		// call where it reaches 0.01 s.
		_timer += Time.deltaTime;
		if (_timer < DELTA_TIME)
		{
			return;
		}
		_timer = 0;
		
		if (collision.gameObject.CompareTag("Player") || collision.gameObject.CompareTag("Enemy"))
		{
			collision.gameObject.transform.position = new Vector2(collision.gameObject.transform.position.x + Speed, collision.gameObject.transform.position.y);
		}
	}
}
