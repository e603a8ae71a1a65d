// Stand-in for InControl's Key, BindingSource, KeyBindingSource, DeviceBindingSource and BindingListenOptions (working input): keys read through UnityEngine.Input.
using System;
using System.Linq;
using UnityEngine;

namespace InControl
{
    public enum Key
    {
        A, C, D, E, J, K, L, P, S, W, X, Z,
        Space, Return, Escape, Minus, Equals, PadPlus, PadMinus,
        UpArrow, DownArrow, LeftArrow, RightArrow, Shift, Control, LeftCommand
    }

    public abstract class BindingSource
    {
        public abstract string Name { get; }
        internal abstract float Value { get; }
        internal abstract bool WasPressedBefore { get; }
        internal bool IsPressed => Value > 0.5f;
        internal abstract string Save();

        internal static BindingSource Load(string text) => text.StartsWith("D:")
            ? new DeviceBindingSource(Enum.Parse<InputControlType>(text.Substring(2)))
            : new KeyBindingSource(text.Substring(2).Split('+').Select(Enum.Parse<Key>).ToArray());
    }

    public class KeyBindingSource : BindingSource
    {
        readonly Key[] _keys;

        internal KeyBindingSource(Key[] keys)
        {
            _keys = keys;
        }

        public override string Name => string.Join(" + ", _keys);
        internal override float Value => _keys.All(k => Codes(k).Any(Input.GetKey)) ? 1 : 0;
        internal override bool WasPressedBefore =>
            _keys.All(k => Codes(k).Any(c => Input.GetKeyUp(c) || Input.GetKey(c) && !Input.GetKeyDown(c)));
        internal override string Save() => "K:" + string.Join("+", _keys);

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

        public override string Name => _control.ToString();
        InputControl Control => InputManager.ActiveDevice.GetControl(_control);
        internal override float Value => Control.Value;
        internal override bool WasPressedBefore => Control.WasPressedBefore;
        internal override string Save() => "D:" + _control;
    }

    public class BindingListenOptions
    {
        // Called with a newly pressed key or control while an action listens; true adds it and ends listening.
        public Func<PlayerAction, BindingSource, bool> OnBindingFound;
    }
}
