/*
 * Animation-event hooks that start the parent CallingMinionsAttack's calling and, on the stop
 * event, call its StopAll.
 */
using UnityEngine;

public class CallingMinionsAttackEvents : MonoBehaviour
{
    private void calling_minion_start()
    {
        GetComponentInParent<CallingMinionsAttack>().CallingStart();
    }

    private void calling_minion_attack_stop()
    {
        GetComponentInParent<CallingMinionsAttack>().StopAll();
    }
}
