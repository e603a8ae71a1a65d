using UnityEngine;

namespace Things.Effects
{
	/// <summary>
	/// Destroys its object Timer seconds after Start when Timer is positive, or at once when
	/// DestroyObject is called.
	/// </summary>
	public class Destroyable : MonoBehaviour
	{
		public float Timer;

		private void Start()
		{
			if (Timer > 0)
			{
				Destroy(gameObject, Timer);
			}
		}

		public void DestroyObject()
		{
			Destroy(gameObject);
		}
	}
}
