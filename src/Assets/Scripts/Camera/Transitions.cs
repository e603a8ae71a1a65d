using System;
using System.Collections.Generic;
using Assets.Scripts.Player;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using Utils;
using Object = UnityEngine.Object;

namespace Assets.Scripts.Camera
{
    // Freezes and unfreezes the hero, his weapons and the level (the subscribers). A level starts
    // frozen and runs once its opening dialog ends, or at once where it has none; a death's
    // transition freezes it until the transition back; a pause freezes it until the pause ends.
    public class Transitions : MonoBehaviour
    {
        private static Transitions _self;

        public global::Dialogs.Controller DialogController;

        private readonly List<IFreezable> _subscribers = new List<IFreezable>();
        private bool _frozen = true;

        public static Transitions Self
        {
            get
            {
                if (!_self)
                {
                    _self = FindObjectOfType<Transitions>();
                }
                if (!_self)
                {
                    _self = new GameObject("Transitions").AddComponent<Transitions>();
                }
                return _self;
            }
        }

        private void Awake()
        {
            _self = this;
        }

        private void Start()
        {
            if (!DialogController && !FindObjectOfType<global::Dialogs.Controller>())
            {
                global::Dialogs.Controller.IsActive = false;
                UnFreeze();
            }
        }

        // A subscriber takes the current state at once.
        public void Subscribe(IFreezable freezable)
        {
            _subscribers.Add(freezable);
            if (_frozen || Pause.IsPaused)
            {
                freezable.Freeze();
            }
            else
            {
                freezable.UnFreeze();
            }
        }

        public void Freeze()
        {
            _frozen = true;
            ForEach(f => f.Freeze());
        }

        public void UnFreeze()
        {
            _frozen = false;
            if (!Pause.IsPaused)
            {
                ForEach(f => f.UnFreeze());
            }
        }

        // The screen closes over a death.
        public void TransitionStart()
        {
            Freeze();
            if (ProCamera2DTransitionsFX.Instance)
            {
                ProCamera2DTransitionsFX.Instance.TransitionExit();
            }
        }

        // The screen opens again and the level goes on.
        public void TransitionEnd()
        {
            if (ProCamera2DTransitionsFX.Instance)
            {
                ProCamera2DTransitionsFX.Instance.TransitionEnter();
            }
            UnFreeze();
        }

        // Unpausing unfreezes only what the pause froze: a level frozen before it stays frozen.
        public void PauseToggle()
        {
            var paused = !Pause.IsPaused;
            Pause.Set(paused);
            if (paused)
            {
                ForEach(f => f.Freeze());
            }
            else if (!_frozen)
            {
                ForEach(f => f.UnFreeze());
            }
        }

        private void ForEach(Action<IFreezable> action)
        {
            _subscribers.RemoveAll(f => f as Object == null);
            foreach (var freezable in _subscribers.ToArray())
            {
                action(freezable);
            }
        }
    }
}
