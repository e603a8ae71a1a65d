using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Assets.Scripts.Base
{
    // Base for scripts that run actions on a timeout and keep a shadow object under themselves.
    public class TimerAction : MonoBehaviour
    {
        public GameObject Shadow;

        // Due time per call site (the action's method), so each caller has its own timeout.
        private readonly Dictionary<MethodInfo, float> _due = new Dictionary<MethodInfo, float>();

        // Runs the action once the timeout has passed; calls made while it is pending are ignored,
        // so a caller that asks every frame gets the action at most once per timeout.
        protected void ExecuteWithTimeout(Action action, float timeout)
        {
            float due;
            if (_due.TryGetValue(action.Method, out due) && Time.time < due)
            {
                return;
            }

            _due[action.Method] = Time.time + timeout;
            StartCoroutine(RunLater(action, timeout));
        }

        private IEnumerator RunLater(Action action, float timeout)
        {
            yield return new WaitForSeconds(timeout);
            action();
        }

        // Shows the shadow when asked to; otherwise it is shown unless the ground under
        // groundCheck carries a HideShadowTrigger.
        protected void SwitchShadow(bool show, Transform groundCheck, float radius)
        {
            if (!Shadow)
            {
                return;
            }

            var hidden = false;
            foreach (var ground in Physics2D.OverlapCircleAll(groundCheck.position, radius))
            {
                hidden |= ground.GetComponent<HideShadowTrigger>() != null;
            }

            Shadow.SetActive(show || !hidden);
        }

        public void HideShadow()
        {
            if (Shadow)
            {
                Shadow.SetActive(false);
            }
        }
    }
}
