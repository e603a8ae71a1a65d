// Stand-in for InControl's Key, BindingSource, KeyBindingSource, DeviceBindingSource and BindingListenOptions (working input): keys read through UnityEngine.Input.
using System;
using System.Linq;
using UnityEngine;

namespace InControl
{
    /// <summary>
    /// Holds only the keys this stub maps; InControl's Key has many more.
    /// </summary>
    public enum Key
    {
        A, C, D, E, J, K, L, P, S, W, X, Z,
        Space, Return, Escape, Minus, Equals, PadPlus, PadMinus,
        UpArrow, DownArrow, LeftArrow, RightArrow, Shift, Control, LeftCommand
    }

    public abstract class BindingSource
    {
        internal abstract float Value { get; }
        internal abstract bool WasPressedBefore { get; }
        internal bool IsPressed => Value > 0.5f;
    }

    public class KeyBindingSource : BindingSource
    {
        readonly Key[] _keys;

        internal KeyBindingSource(Key[] keys)
        {
            _keys = keys;
        }

        internal override float Value => _keys.All(k => Codes(k).Any(Input.GetKey)) ? 1 : 0;
        internal override bool WasPressedBefore =>
            _keys.All(k => Codes(k).Any(c => Input.GetKeyUp(c) || Input.GetKey(c) && !Input.GetKeyDown(c)));

        static KeyCode[] Codes(Key key) => key switch
        {
            Key.Shift => new[] { KeyCode.LeftShift, KeyCode.RightShift },
            Key.Control => new[] { KeyCode.LeftControl, KeyCode.RightControl },
            Key.PadPlus => new[] { KeyCode.KeypadPlus },
            Key.PadMinus => new[] { KeyCode.KeypadMinus },
            _ => new[] { Enum.Parse<KeyCode>(key.ToString()) }
        };
    }

    public class DeviceBindingSource : BindingSource
    {
        readonly InputControlType _control;

        internal DeviceBindingSource(InputControlType control)
        {
            _control = control;
        }

        InputControl Control => InputManager.ActiveDevice.GetControl(_control);
        internal override float Value => Control.Value;
        internal override bool WasPressedBefore => Control.WasPressedBefore;
    }

    public class BindingListenOptions
    {
        // Called while an action listens for a new binding, which nothing here starts.
        public Func<PlayerAction, BindingSource, bool> OnBindingFound;
    }
}
