// Stand-in for InControl's PlayerActionSet, PlayerAction and PlayerOneAxisAction (working input actions).
using System.Collections.Generic;
using System.Linq;

namespace InControl
{
    public abstract class PlayerActionSet
    {
        public BindingListenOptions ListenOptions = new BindingListenOptions();

        /// <summary>
        /// The name is dropped and the action is not added to the set, unlike InControl, whose set
        /// keeps its named actions.
        /// </summary>
        protected PlayerAction CreatePlayerAction(string name) => new PlayerAction();

        protected PlayerOneAxisAction CreateOneAxisPlayerAction(PlayerAction negative, PlayerAction positive) =>
            new PlayerOneAxisAction(negative, positive);
    }

    public class PlayerAction
    {
        readonly List<BindingSource> _bindings = new List<BindingSource>();

        public bool IsPressed => _bindings.Any(b => b.IsPressed);
        public bool WasPressed => IsPressed && !_bindings.Any(b => b.WasPressedBefore);
        public bool WasReleased => !IsPressed && _bindings.Any(b => b.WasPressedBefore);
        public float Value => _bindings.Select(b => b.Value).DefaultIfEmpty().Max();

        public void AddDefaultBinding(params Key[] keys) => _bindings.Add(new KeyBindingSource(keys));

        public void AddDefaultBinding(InputControlType control) => _bindings.Add(new DeviceBindingSource(control));

        // Nothing here starts listening for a new binding, so there is none to stop.
        public void StopListeningForBinding() { }

        public static implicit operator bool(PlayerAction action) => action.IsPressed;
    }

    public class PlayerOneAxisAction
    {
        readonly PlayerAction _negative, _positive;

        internal PlayerOneAxisAction(PlayerAction negative, PlayerAction positive)
        {
            _negative = negative;
            _positive = positive;
        }

        public float Value => _positive.Value - _negative.Value;
    }
}
