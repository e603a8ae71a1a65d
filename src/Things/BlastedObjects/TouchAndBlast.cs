/*
 * Contact trap that fires once per life. Any trigger entry while Enabled damages a Player by
 * Damage, plays Blast and leaves a Fire flash at FlashPosition for half a second. It then hides
 * the destroyable part or the whole object, and disables itself and each linked SecondPart so they
 * cannot also fire. Respawn shows it again and re-enables it.
 */
using System.Linq;
using Assets.Scripts.Interfaces;
using Assets.Scripts.Things;
using Manager;
using UnityEngine;

namespace Things.BlastedObjects
{
	public class TouchAndBlast : MonoBehaviour, IRespawning
	{
		public Animator Animator;
		public int Damage;
		public bool Enabled = true;
		public GameObject Fire;
		public float BlinkTime;
		private float _timer;

		public GameObject DestroyablePart;
		public TouchAndBlast[] SecondPart;
		public Transform FlashPosition;

		private void OnTriggerEnter2D(Collider2D obj)
		{
			if(!Enabled)
			{
				return;
			}

			// Any collider sets the trap off, but only the Player takes damage.
			if (obj.gameObject.CompareTag("Player"))
			{
				obj.gameObject.GetComponent<IHealth>()
					.TakeDamage(Damage, Assets.Scripts.Things.DeathType.NotSet);
			}
            if (Animator)
            {
                Animator.SetTrigger("Blast");
            }
			GameObject flash = Instantiate(Fire, FlashPosition.position, Quaternion.identity);
            // With no DestroyablePart set, the whole object is hidden. Respawn shows either again.
            if (DestroyablePart)
            {
                DestroyablePart.SetActive(false);
            }
            else
            {
                gameObject.SetActive(false);
            }
            if (SecondPart.Length > 0)
            {
                SecondPart.ToList().ForEach((item) => {
                    item.Deactivate();
                });
            }
			Destroy(flash, 0.5f);
			Deactivate();
		}

		public void Deactivate()
		{
			Enabled = false;
		}

		void Update()
		{
			if (BlinkTime > 0f && _timer > BlinkTime)
			{
				ChangeActive();
				_timer = 0f;
			}
			_timer += Time.deltaTime;
		}

		void ChangeActive()
		{
		}

		public void Respawn()
		{
			gameObject.SetActive(true);
			if (DestroyablePart)
			{
				DestroyablePart.SetActive(true);
			}
			Enabled = true;
		}
	}
}
