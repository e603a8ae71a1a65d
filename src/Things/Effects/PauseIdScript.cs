/*
 * Shows or hides the pause panel. SetActive plays pauseAudio at the origin unless silent is true,
 * then toggles Inner. Showing it enables ShowPanOnStart, hides HidePanOnStart and selects
 * FirstButton so UI navigation starts there. Hiding it reverses the two panels.
 */
using UnityEngine;
using UnityEngine.UI;
using Utils;

namespace Things.Effects
{
	public class PauseIdScript : MonoBehaviour
	{
		public AudioClip pauseAudio;
		public GameObject Inner;
		public Button FirstButton;
		public GameObject ShowPanOnStart;
		public GameObject HidePanOnStart;

		public void SetActive(bool active, bool silent = false)
		{
			if (!silent)
			{
				Sound.PlayClipAt(pauseAudio, new Vector3(0, 0));
			}

			Inner.SetActive(active);
			if (active)
			{
				ShowPanOnStart.SetActive(true);
				HidePanOnStart.SetActive(false);
				if (FirstButton)
				{
					FirstButton.Select();
				}
			}
			else
			{
				ShowPanOnStart.SetActive(false);
				HidePanOnStart.SetActive(true);
			}
		}
	}
}
