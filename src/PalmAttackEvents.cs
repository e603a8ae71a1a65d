/*
 * Animation event that logs, then fires the parent PalmAttack's PalmShot.
 */
using UnityEngine; 

public class PalmAttackEvents : MonoBehaviour
{
    private void shootStart()
    {
        Debug.Log("ShootStartEvents");
        GetComponentInParent<PalmAttack>().PalmShot();
    }
}
