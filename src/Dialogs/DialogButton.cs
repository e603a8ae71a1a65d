/*
 * Links the dialog's Next and Close buttons, and the DialogOk and DialogExit input actions, to the
 * parent Dialogs.Controller. Next calls ShowNext and hides the Next button whenever it returns
 * false. Close deactivates the dialog only once the controller has loaded.
 */
using Controller;
using UnityEngine;
using UnityEngine.UI;

namespace Dialogs
{
    public class DialogButton : MonoBehaviour
    {
        public Button NextButton;
        public Button CloseDialogButton;

        private CharacterActions _actions;

        private void Start()
        {
            _actions = new DefaultActions().GetActions();
            NextButton.onClick.AddListener(delegate { NextTile(); });
            CloseDialogButton.onClick.AddListener(delegate { Exit(); });
            // The initial state comes from HasNext, which is true for any non-empty action list.
            var hasNext = GetComponentInParent<Dialogs.Controller>().HasNext();
            SetNextButtonStatus(hasNext);
        }

        private void Exit()
        {
            if (GetComponentInParent<Dialogs.Controller>().Loaded)
            {
                GetComponentInParent<Dialogs.Controller>().Deactivate();
            }
        }

        private void NextTile()
        {
            var hasNext = GetComponentInParent<Dialogs.Controller>().ShowNext();
            SetNextButtonStatus(hasNext);
        }

        private void SetNextButtonStatus(bool hasNext)
        {
            NextButton.gameObject.SetActive(hasNext);
        }

        private void Update()
        {
            // Input is polled only while the dialog is active and loaded, and after Start has
            // created the actions.
            if (!Dialogs.Controller.IsActive)
            {
                return;
            }

            if (!GetComponentInParent<Dialogs.Controller>().Loaded)
            {
                return;
            }

            if (_actions == null)
            {
                return;
            }

            // WasReleased fires once, on release, so holding the button advances only one step.
            if (_actions.DialogOk.WasReleased)
            {
                Debug.Log("DialogOK was pressed");
                NextTile();
            }

            if (_actions.DialogExit.WasReleased)
            {
                Exit();
            }
        }
    }
}
