/*
 * Lets the player choose one of two keyboard layouts through two toggles, storing 1 or 2 under the
 * KeyboardType preference. The toggle listeners save only when a toggle is switched on, not when
 * it is switched off. Start shows the stored choice by giving its toggle UI focus, which does not
 * change its value. Pressing Action4 on the active device returns to the ui_start scene.
 */
using InControl;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

namespace Controller
{
    public class SaveKeyboardSettings : MonoBehaviour
    {
        public GameObject Button1;
        public GameObject Button2;
        private InputDevice _inputDevice;
        private bool _activated;

        private void Start()
        {
            Button1.GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool isActive)
            {
                if (isActive)
                {
                    SaveControl(1);
                }
            });
            
            Button2.GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool isActive)
            {
                if (isActive)
                {
                    SaveControl(2);
                }
            });

            // Layout 1 is the default when nothing has been saved yet.
            var keyboardType = PlayerPrefs.GetInt("KeyboardType", 1);
            
            if (keyboardType == 1)
            {
                Button1.GetComponent<Toggle>().Select();
            }
            else
            {
                Button2.GetComponent<Toggle>().Select();
            }
        }

        private void SaveControl(int controlId)
        {
            PlayerPrefs.SetInt("KeyboardType", controlId);
            // Writes the preference to disk now rather than waiting for the application to quit.
            PlayerPrefs.Save();
        }

        private void Update()
        {
            // _activated makes the scene load request happen only once, even though Action4 stays
            // held over several frames.
            if (!_activated && InputManager.ActiveDevice.Action4)
            {
                _activated = true;
                SceneManager.LoadSceneAsync("ui_start");
            }
        }
    }
}
