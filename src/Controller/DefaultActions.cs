/*
 * Builds a new CharacterActions set with default bindings each time GetActions is called. The
 * controller layout depends on the integer stored in PlayerPrefs under INPUT_BINDING_TYPE, which
 * is 1 when absent. A value of 1 selects BindControl1 and any other value selects BindControl2.
 * Dialog, keyboard and cheat-chord bindings are then added the same way for both layouts. All
 * methods share the _characterActions field, so the Bind methods work only after GetActions has
 * assigned it.
 */
using InControl;
using UnityEngine;

namespace Controller
{
    public class DefaultActions
    {
        /// <summary>
        /// The PlayerPrefs key is shared with SaveJoystickSettings, which writes the layout choice
        /// under it.
        /// </summary>
        public const string INPUT_BINDING_TYPE = "INPUT_BINDING_TYPE";
        private CharacterActions _characterActions;

        public CharacterActions GetActions()
        {
            // A new set is created on each call and replaces the field; sets returned earlier keep
            // their own bindings.
            _characterActions = new CharacterActions();
            // The layout is read at call time, so a changed choice takes effect only on the next
            // GetActions call.
            var currentBinding = PlayerPrefs.GetInt(INPUT_BINDING_TYPE, 1);
            if (currentBinding == 1)
            {
                BindControl1();
            }
            else
            {
                BindControl2();
            }
            
            // dialog
            _characterActions.DialogExit.AddDefaultBinding(InputControlType.Action2);
            // Escape is also bound to Pause in BindKeyboard, so one press triggers both actions.
            _characterActions.DialogExit.AddDefaultBinding(Key.Escape);
            _characterActions.DialogOk.AddDefaultBinding(InputControlType.Action1);
            _characterActions.DialogOk.AddDefaultBinding(Key.Space);
            _characterActions.DialogOk.AddDefaultBinding(Key.Return);

            // keyboard
            BindKeyboard();
            // Each of these is one chord binding: Shift, Control and the letter must all be held
            // together.
            _characterActions.GodMode.AddDefaultBinding(Key.Shift, Key.Control, Key.P);
            _characterActions.NoWaves.AddDefaultBinding(Key.Shift, Key.Control, Key.E);
            return _characterActions;
        }

        /// <summary>
        /// Keyboard bindings are the same for both controller layouts, and several actions get more
        /// than one key; for example, Shoot responds to Z, J and LeftCommand.
        /// </summary>
        void BindKeyboard()
        {
            _characterActions.Jump.AddDefaultBinding(Key.Space);
            _characterActions.WeaponDown.AddDefaultBinding(Key.Minus);
            _characterActions.WeaponDown.AddDefaultBinding(Key.PadMinus);
            _characterActions.WeaponUp.AddDefaultBinding(Key.PadPlus);
            _characterActions.WeaponUp.AddDefaultBinding(Key.Equals);
            _characterActions.Grenade.AddDefaultBinding(Key.X);
            _characterActions.Molotov.AddDefaultBinding(Key.C);
            _characterActions.Shoot.AddDefaultBinding(Key.Z);

            // A second cluster, J/K/L, duplicates the Z/X/C shoot, grenade and molotov keys.
            _characterActions.Grenade.AddDefaultBinding(Key.K);
            _characterActions.Molotov.AddDefaultBinding(Key.L);
            _characterActions.Shoot.AddDefaultBinding(Key.J);
            _characterActions.Shoot.AddDefaultBinding(Key.LeftCommand);
            _characterActions.Pause.AddDefaultBinding(Key.Escape);

            _characterActions.Left.AddDefaultBinding(Key.LeftArrow);
            _characterActions.Right.AddDefaultBinding(Key.RightArrow);
            _characterActions.Up.AddDefaultBinding(Key.UpArrow);
            _characterActions.Down.AddDefaultBinding(Key.DownArrow);

            _characterActions.Left.AddDefaultBinding(Key.A);
            _characterActions.Right.AddDefaultBinding(Key.D);
            _characterActions.Up.AddDefaultBinding(Key.W);
            _characterActions.Down.AddDefaultBinding(Key.S);

            _characterActions.Pause.AddDefaultBinding(Key.Escape);

            _characterActions.KeyboardDown.AddDefaultBinding(Key.DownArrow);
            _characterActions.KeyboardUp.AddDefaultBinding(Key.UpArrow);
            // Space and Return are also bound to Jump and DialogOk, so one press can fire several
            // actions.
            _characterActions.KeyboardEnter.AddDefaultBinding(Key.Space);
            _characterActions.KeyboardEnter.AddDefaultBinding(Key.Return);
        }

        /// <summary>
        /// Layout 1: the triggers throw a grenade or molotov, and Action4 and Action2 do so as
        /// well.
        /// </summary>
        void BindControl1()
        {
            StopListening();
            _characterActions.Left.AddDefaultBinding(InputControlType.LeftStickLeft);
            _characterActions.Left.AddDefaultBinding(InputControlType.DPadLeft);
            _characterActions.Right.AddDefaultBinding(InputControlType.LeftStickRight);
            _characterActions.Right.AddDefaultBinding(InputControlType.DPadRight);
            _characterActions.Jump.AddDefaultBinding(InputControlType.Action1);
            _characterActions.Up.AddDefaultBinding(InputControlType.LeftStickUp);
            _characterActions.Up.AddDefaultBinding(InputControlType.DPadUp);
            _characterActions.Down.AddDefaultBinding(InputControlType.LeftStickDown);
            _characterActions.Down.AddDefaultBinding(InputControlType.DPadDown);
            _characterActions.WeaponDown.AddDefaultBinding(InputControlType.LeftBumper);
            _characterActions.WeaponUp.AddDefaultBinding(InputControlType.RightBumper);
            _characterActions.Grenade.AddDefaultBinding(InputControlType.LeftTrigger);
            _characterActions.Grenade.AddDefaultBinding(InputControlType.Action4);
            _characterActions.Molotov.AddDefaultBinding(InputControlType.RightTrigger);
            _characterActions.Molotov.AddDefaultBinding(InputControlType.Action2);
            _characterActions.Shoot.AddDefaultBinding(InputControlType.Action3);
            _characterActions.Pause.AddDefaultBinding(InputControlType.Options);
            _characterActions.Pause.AddDefaultBinding(InputControlType.Command);
        }

        /// <summary>
        /// Layout 2 has the same movement and bumper bindings as layout 1, but both triggers shoot,
        /// and grenade and molotov are only on Action4 and Action2.
        /// </summary>
        void BindControl2()
        {
            StopListening();
            _characterActions.Left.AddDefaultBinding(InputControlType.LeftStickLeft);
            _characterActions.Left.AddDefaultBinding(InputControlType.DPadLeft);
            _characterActions.Right.AddDefaultBinding(InputControlType.LeftStickRight);
            _characterActions.Right.AddDefaultBinding(InputControlType.DPadRight);
            _characterActions.Jump.AddDefaultBinding(InputControlType.Action1);
            _characterActions.Up.AddDefaultBinding(InputControlType.LeftStickUp);
            _characterActions.Up.AddDefaultBinding(InputControlType.DPadUp);
            _characterActions.Down.AddDefaultBinding(InputControlType.LeftStickDown);
            _characterActions.Down.AddDefaultBinding(InputControlType.DPadDown);
            _characterActions.WeaponDown.AddDefaultBinding(InputControlType.LeftBumper);
            _characterActions.WeaponUp.AddDefaultBinding(InputControlType.RightBumper);
            _characterActions.Grenade.AddDefaultBinding(InputControlType.Action4);
            _characterActions.Molotov.AddDefaultBinding(InputControlType.Action2);
            _characterActions.Shoot.AddDefaultBinding(InputControlType.Action3);
            _characterActions.Shoot.AddDefaultBinding(InputControlType.LeftTrigger);
            _characterActions.Shoot.AddDefaultBinding(InputControlType.RightTrigger);
            _characterActions.Pause.AddDefaultBinding(InputControlType.Options);
            _characterActions.Pause.AddDefaultBinding(InputControlType.Command);
        }

        /// <summary>
        /// When the set is listening for a new binding, the first input found ends the listening,
        /// and returning false keeps that input from being added as a binding.
        /// </summary>
        void StopListening()
        {
            _characterActions.ListenOptions.OnBindingFound = (action, binding) =>
            {
                action.StopListeningForBinding();
                return false;
            };
        }
    }
}
