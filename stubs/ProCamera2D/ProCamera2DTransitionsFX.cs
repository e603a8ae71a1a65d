// Stand-in for ProCamera2D's ProCamera2DTransitionsFX (working camera follow): enter/exit transitions that end after their duration and raise their events.
using System;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class ProCamera2DTransitionsFX : MonoBehaviour
    {
        internal static ProCamera2DTransitionsFX _instance;
        public static ProCamera2DTransitionsFX Instance { get { if (_instance == null) _instance = FindObjectOfType<ProCamera2DTransitionsFX>(); return _instance; } }

        public float DurationEnter = 0.5f;
        public float DurationExit = 0.5f;

        public Action OnTransitionStarted;
        public Action OnTransitionEnterEnded;
        public Action OnTransitionExitEnded;

        bool _running, _enter;
        float _time;

        void Awake() => _instance = this;

        public void TransitionEnter() => Begin(true);

        public void TransitionExit() => Begin(false);

        /// <summary>
        /// Nothing is drawn and only the timing and events run, whereas ProCamera2D draws its
        /// transition effect over the view.
        /// </summary>
        void Begin(bool enter)
        {
            _running = true;
            _enter = enter;
            _time = 0f;
            OnTransitionStarted?.Invoke();
        }

        void Update()
        {
            if (!_running) return;
            _time += Time.deltaTime;
            if (_time < (_enter ? DurationEnter : DurationExit) - 1e-5f) return;
            _running = false;
            (_enter ? OnTransitionEnterEnded : OnTransitionExitEnded)?.Invoke();
        }
    }
}
