/*
 * Lets the player choose controller layout 1 or 2 with two toggles. The choice is saved under
 * DefaultActions.INPUT_BINDING_TYPE, which DefaultActions reads when it builds the bindings. Start
 * selects the toggle matching the stored value, and Update loads the start scene once Action4 is
 * pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using InControl;
using UI.Switch;

namespace Controller
{
    public class SaveJoystickSettings : MonoBehaviour
    {
        public GameObject Button1;
        public GameObject Button2;
        public string Key;
        InputDevice _inputDevice;
        bool _activated;

        void Start()
        {
            Button1.GetComponent<Toggle>().onValueChanged.AddListener((isActive) =>
            {
                // Only a toggle switching on saves its layout; switching off is ignored.
                if (isActive)
                {
                    SaveControl(1);
                }
            });
            Button2.GetComponent<Toggle>().onValueChanged.AddListener((isActive) =>
            {
                if (isActive)
                {
                    SaveControl(2);
                }
            });

            var currentBinding = PlayerPrefs.GetInt(DefaultActions.INPUT_BINDING_TYPE, 1);

            if (currentBinding == 1)
            {
                // Select gives the toggle UI focus; it does not change the toggle's isOn state.
                Button1.GetComponent<Toggle>().Select();
            }
            else
            {
                Button2.GetComponent<Toggle>().Select();
            }
        }

        private void SaveControl(int controlId)
        {
            PlayerPrefs.SetInt(DefaultActions.INPUT_BINDING_TYPE, controlId);
            PlayerPrefs.Save();
        }

        void Update()
        {
            // The flag lets Action4 start only one asynchronous scene load.
            if (!_activated && InputManager.ActiveDevice.Action4)
            {
                _activated = true;
                SceneManager.LoadSceneAsync("start");
            }
        }
    }
}
