// Stand-in for UnityEngine.UI's selectables (plain engine stand-in): Selectable.Select, Button, Toggle, Slider with their events, Scrollbar.Direction.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public void Select()
        {
            if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject);
        }
    }

    public class Button : Selectable
    {
        [System.Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        [System.Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool _isOn;

        public bool isOn
        {
            get => _isOn;
            set { if (_isOn == value) return; _isOn = value; onValueChanged.Invoke(value); }
        }
    }

    public class Slider : Selectable
    {
        [System.Serializable] public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        /// <summary>
        /// Changing minValue or maxValue here leaves value unclamped until it is next set; Unity
        /// re-clamps value at once.
        /// </summary>
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        float _value;

        public float value
        {
            get => _value;
            set
            {
                var v = Mathf.Clamp(value, minValue, maxValue);
                if (_value == v) return;
                _value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Scrollbar : Selectable
    {
        public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }
    }
}
