// Stand-in for InControl's InputManager, InputDevice, InputControl and InputControlType (working input): a host presses pad controls with InputDevice.SetControl.
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
    public enum InputControlType
    {
        Action1, Action2, Action3, Action4,
        LeftStickUp, LeftStickDown, LeftStickLeft, LeftStickRight,
        DPadUp, DPadDown, DPadLeft, DPadRight,
        LeftTrigger, RightTrigger, LeftBumper, RightBumper,
        Options, Command
    }

    public static class InputManager
    {
        public static InputDevice ActiveDevice { get; private set; } = new InputDevice();

        static InputManager()
        {
            EngineLoop.Resetting += () => ActiveDevice = new InputDevice();
        }
    }

    public class InputDevice
    {
        readonly Dictionary<InputControlType, InputControl> _controls = new Dictionary<InputControlType, InputControl>();

        public InputControl Action4 => GetControl(InputControlType.Action4);

        public InputControl GetControl(InputControlType type)
        {
            // Any control type gets a control made on first request here, whereas InControl
            // returns its null control for a type the device lacks.
            if (!_controls.TryGetValue(type, out var control)) _controls[type] = control = new InputControl();
            return control;
        }

        // Stand-in only: sets a control's value (1 = fully pressed, 0 = released); the change counts as a press/release in the next frame.
        public void SetControl(InputControlType control, float value) => GetControl(control).Set(value);
    }

    public class InputControl
    {
        float _value, _before;
        int _changeFrame = -1;

        public float Value => _value;
        public bool IsPressed => _value > 0.5f;

        internal bool WasPressedBefore => (Time.frameCount == _changeFrame ? _before : _value) > 0.5f;

        internal void Set(float value)
        {
            if (_changeFrame != Time.frameCount + 1) _before = _value;
            _value = value;
            _changeFrame = Time.frameCount + 1;
        }

        public static implicit operator bool(InputControl control) => control.IsPressed;
    }
}
