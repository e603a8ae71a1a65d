/*
 * Start button that loads the level given by the last SetLevel call, or level 1 if none, through
 * the loading screen.
 */
using UnityEngine;
using UnityEngine.UI;
using Utils.LoadingScreen;

namespace Levels
{
    public class LevelStart : MonoBehaviour
    {
        public Button CurrentButton;

        private bool _activated;
        private int _levelNo = 1;

        // Use this for initialization
        void Start()
        {
            var button = CurrentButton.GetComponent<Button>();
            button.onClick.AddListener(TaskOnClick);
            _activated = false;
        }

        private void TaskOnClick()
        {
            // After the first click, further clicks do nothing, so this object shows a level at
            // most once.
            if (!_activated)
            {
                _activated = true;
                LoadingScreen.Show(_levelNo);
            }
        }

        public void SetLevel(int levelNo)
        {
            _levelNo = levelNo;
        }
    }
}
