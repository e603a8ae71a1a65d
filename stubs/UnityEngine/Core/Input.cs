// Stand-in for UnityEngine's Input and KeyCode (plain engine stand-in): the host presses keys through Input.SetKey.
using System;
using System.Collections.Generic;
using System.Linq;
namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly Dictionary<KeyCode, int> downFrame = new Dictionary<KeyCode, int>(), upFrame = new Dictionary<KeyCode, int>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static string typed = "";
        static int typedFrame;

        // Stand-in only: press (down) or release a key; GetKeyDown/GetKeyUp hold during the next frame.
        public static void SetKey(KeyCode key, bool down)
        {
            if (down == held.Contains(key)) return;
            var next = Time.frameCount + 1;
            if (down)
            {
                held.Add(key); downFrame[key] = next;
                var ch = Typed(key);
                if (ch != null) { if (typedFrame != next) typed = ""; typedFrame = next; typed += ch; }
            }
            else { held.Remove(key); upFrame[key] = next; }
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => downFrame.TryGetValue(key, out var f) && f == Time.frameCount;
        public static bool GetKeyUp(KeyCode key) => upFrame.TryGetValue(key, out var f) && f == Time.frameCount;
        public static bool anyKey => held.Count > 0;
        public static bool anyKeyDown => downFrame.Values.Contains(Time.frameCount);
        public static string inputString => typedFrame == Time.frameCount ? typed : "";

        /// <summary>
        /// Only Horizontal and Vertical from the keyboard exist here, so any other axis name
        /// throws, unlike Unity's default Input Manager, which also defines axes such as Jump,
        /// Fire1 and Mouse X and also reads joysticks for these two.
        /// </summary>
        public static float GetAxisRaw(string axisName) => axisName switch
        {
            "Horizontal" => Dir(KeyCode.LeftArrow, KeyCode.A, KeyCode.RightArrow, KeyCode.D),
            "Vertical" => Dir(KeyCode.DownArrow, KeyCode.S, KeyCode.UpArrow, KeyCode.W),
            _ => throw new ArgumentException($"Input Axis {axisName} is not setup.")
        };
        public static float GetAxis(string axisName) { GetAxisRaw(axisName); return axes.TryGetValue(axisName, out var v) ? v : 0; }
        static float Dir(KeyCode n1, KeyCode n2, KeyCode p1, KeyCode p2) => (GetKey(p1) || GetKey(p2) ? 1 : 0) - (GetKey(n1) || GetKey(n2) ? 1 : 0);

        internal static void BeginFrame()
        {
            foreach (var axis in new[] { "Horizontal", "Vertical" })
            {
                var target = GetAxisRaw(axis);
                axes.TryGetValue(axis, out var v);
                if (target != 0 && v != 0 && Math.Sign(target) != Math.Sign(v)) v = 0;
                var step = 3 * Time.unscaledDeltaTime;
                axes[axis] = Mathf.MoveTowards(v, target, step);
            }
        }
        internal static void Reset()
        {
            held.Clear(); downFrame.Clear(); upFrame.Clear(); axes.Clear();
            typed = ""; typedFrame = 0;
        }

        static string Typed(KeyCode k)
        {
            // Letters always come out lowercase because Shift and Caps Lock are ignored, while
            // Unity's inputString gives capitals when they apply.
            if (k >= KeyCode.Space && k <= KeyCode.Z) return ((char)k).ToString();
            if (k >= KeyCode.Keypad0 && k <= KeyCode.Keypad9) return ((char)('0' + (k - KeyCode.Keypad0))).ToString();
            return k switch { KeyCode.Backspace => "\b", KeyCode.Return or KeyCode.KeypadEnter => "\n", KeyCode.KeypadPlus => "+", KeyCode.KeypadMinus => "-", _ => null };
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Quote = 39, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Semicolon = 59, Equals = 61, LeftBracket = 91, Backslash = 92, RightBracket = 93, BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        CapsLock = 301, RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt, RightCommand, LeftCommand,
        Mouse0 = 323, Mouse1, Mouse2
    }
}
