using Things.Effects;
using UnityEngine;

namespace Utils
{
    // Game pause: time stops and the pause panel is shown.
    public static class Pause
    {
        public static bool IsPaused { get; private set; }

        public static void Set(bool paused, bool silent = false)
        {
            IsPaused = paused;
            Time.timeScale = paused ? 0 : 1;
            var panel = Object.FindObjectOfType<PauseIdScript>();
            if (panel)
            {
                panel.SetActive(paused, silent);
            }
        }

        // A level starts unpaused, with the panel hidden without its sound.
        public static void ClearState()
        {
            Set(false, true);
        }
    }
}
