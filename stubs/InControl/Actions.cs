// Stand-in for InControl's PlayerActionSet, PlayerAction and PlayerOneAxisAction (working input actions).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;

namespace InControl
{
    public abstract class PlayerActionSet
    {
        readonly List<PlayerAction> _actions = new List<PlayerAction>();

        public BindingListenOptions ListenOptions = new BindingListenOptions();

        protected PlayerAction CreatePlayerAction(string name)
        {
            var action = new PlayerAction(name, this);
            _actions.Add(action);
            return action;
        }

        protected PlayerOneAxisAction CreateOneAxisPlayerAction(PlayerAction negative, PlayerAction positive) =>
            new PlayerOneAxisAction(negative, positive);

        public string Save() =>
            string.Join("\n", _actions.Select(a => string.Join("\t", a.Bindings.Select(b => b.Save()).Prepend(a.Name))));

        public void Load(string data)
        {
            foreach (var line in data.Split('\n', StringSplitOptions.RemoveEmptyEntries))
            {
                var cells = line.Split('\t');
                var action = _actions.FirstOrDefault(a => a.Name == cells[0]);
                if (action == null) continue;
                action.BindingList.Clear();
                action.BindingList.AddRange(cells.Skip(1).Select(BindingSource.Load));
            }
        }
    }

    public class PlayerAction
    {
        static readonly List<PlayerAction> Listening = new List<PlayerAction>();
        internal readonly List<BindingSource> BindingList = new List<BindingSource>();
        readonly PlayerActionSet _owner;

        static PlayerAction()
        {
            EngineLoop.AfterLateUpdate += Listen;
            EngineLoop.Resetting += Listening.Clear;
        }

        internal PlayerAction(string name, PlayerActionSet owner)
        {
            Name = name;
            _owner = owner;
        }

        public string Name { get; }
        public ReadOnlyCollection<BindingSource> Bindings => BindingList.AsReadOnly();
        public bool IsPressed => BindingList.Any(b => b.IsPressed);
        public bool WasPressed => IsPressed && !BindingList.Any(b => b.WasPressedBefore);
        public bool WasReleased => !IsPressed && BindingList.Any(b => b.WasPressedBefore);
        public float Value => BindingList.Select(b => b.Value).DefaultIfEmpty().Max();
        public bool IsListeningForBinding => Listening.Contains(this);

        public void AddDefaultBinding(params Key[] keys) => BindingList.Add(new KeyBindingSource(keys));

        public void AddDefaultBinding(InputControlType control) => BindingList.Add(new DeviceBindingSource(control));

        public void ListenForBinding()
        {
            if (!IsListeningForBinding) Listening.Add(this);
        }

        public void StopListeningForBinding() => Listening.Remove(this);

        static void Listen()
        {
            foreach (var action in Listening.ToArray())
            {
                var found = Enum.GetValues<Key>().Select(k => (BindingSource)new KeyBindingSource(new[] { k }))
                    .Concat(Enum.GetValues<InputControlType>().Select(c => new DeviceBindingSource(c)))
                    .FirstOrDefault(b => b.IsPressed && !b.WasPressedBefore);
                if (found == null || !action.IsListeningForBinding) continue;
                var onFound = action._owner.ListenOptions.OnBindingFound;
                if (onFound != null && !onFound(action, found)) continue;
                action.BindingList.Add(found);
                action.StopListeningForBinding();
            }
        }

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
