/*
 * Makes a player who stands still on this stage ride along with it sideways. On entering, and on
 * each stay while the player moves, the code stores the player's x offset from the stage. While
 * the player is idle, it sets the player's x back to stage x plus that offset. For example, a
 * stage at 3 with an offset of 0.5 holds the player at 3.5.
 */
using Player;
using UnityEngine;

namespace Assets.Scripts.Things.Escalator
{
	public class StairStage : MonoBehaviour
	{
		private float _delta;

		private void OnTriggerEnter2D(Collider2D collision)
		{
			if (collision.gameObject.CompareTag("Player"))
			{
				_delta = collision.gameObject.transform.position.x - transform.position.x;
			}
		}

		private void OnTriggerExit2D(Collider2D collision)
		{
			if (collision.gameObject.CompareTag("Player"))
			{
				// Clearing the offset means the next entry measures it afresh.
				_delta = 0;
			}
		}

		private void OnTriggerStay2D(Collider2D collision)
		{
			if (collision.gameObject.CompareTag("Player"))
			{
				var controller = collision.gameObject.GetComponent<HeroController>();
				if (!controller.IsMoving())
				{
					collision.gameObject.transform.position = new Vector2(transform.position.x + _delta, collision.gameObject.transform.position.y);
				}
				else
				{
					_delta = collision.gameObject.transform.position.x - transform.position.x;
				}
			}
		}
	}
}
