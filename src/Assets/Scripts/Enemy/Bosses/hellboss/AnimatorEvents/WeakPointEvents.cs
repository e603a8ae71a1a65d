/*
 * Receives animation events for a boss weak point. weakpoint_start marks the parent
 * WeakPointActivity active. weakpoint_stop clears that flag, notifies a parent IHasWeakPoint if
 * one exists, then stops the parent WeakpointPlugin.
 */
using UnityEngine;

namespace Assets.Scripts.Enemy.Bosses.hellboss.AnimatorEvents
{
    public class WeakPointEvents : MonoBehaviour
    {
        private void weakpoint_stop()
        {
            Debug.Log("WeakPointStop");
            GetComponentInParent<WeakPointActivity>().IsActive = false;
            // The callback is skipped when no parent implements IHasWeakPoint.
            if (GetComponentInParent<IHasWeakPoint>() != null)
            {
                GetComponentInParent<IHasWeakPoint>().WeakPointStop();
            }

            GetComponentInParent<WeakpointPlugin>().StopAll();
        }

        private void weakpoint_start()
        {
            Debug.Log("WeakPointStart");
            GetComponentInParent<WeakPointActivity>().IsActive = true;
        }
    }
}
