/*
 * Animation event handlers that pass shot start and shot stop on to the ShootingAttack plugin on a
 * parent object.
 */
using UnityEngine;

public class ShootStartEvents : MonoBehaviour
{

    private void shootStart()
    {
        Debug.Log("ShootStartEvents");
        GetComponentInParent<ShootingAttack>().ShootStart();
    }

    private void panda_shootStopEvent()
    {
        Debug.Log("ShootStartEvents");
        GetComponentInParent<ShootingAttack>().StopAll();
    }
}
