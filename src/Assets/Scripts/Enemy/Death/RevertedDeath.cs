using UnityEngine;



namespace Assets.Scripts.Enemy.Death
{
	public class RevertedDeath : MonoBehaviour
	{
		/// <summary>
		/// Аниматор
		/// </summary>
		public Animator Animator;

		/// <summary>
		/// При загрузке объекта он сразу переходит в состояние "Опрокинутый"
		/// </summary>
		private void Start()
		{
			// The object starts in the overturned pose as soon as it loads.
			Animator.SetBool("IsInverted", true);
		}
	}
}
