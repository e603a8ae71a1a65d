/*
 * Animation event receivers that log the event name with the time and then make the parent
 * PatrolBehaviorPlugin start or stop its attack.
 */
using UnityEngine;
using Enemy.Patrol;

public class HotDogEventList : MonoBehaviour {

    public void Attack(string evt)
    {
        Debug.Log("PatrolBehaviorPlugin: " + evt + " called at: " + Time.time);
        GetComponentInParent<PatrolBehaviorPlugin>().AttackActivateEvent();

    }

    public void StopAttack(string stop)
    {
        Debug.Log("PatrolBehaviorPlugin: " + stop + " called at: " + Time.time);
        GetComponentInParent<PatrolBehaviorPlugin>().StopAttack();

    }
}
