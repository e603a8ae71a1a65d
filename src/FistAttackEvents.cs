/*
 * Passes the fisting animation event and its int parameter to the parent FistAttack's FistShot.
 */
using UnityEngine;


public class FistAttackEvents : MonoBehaviour
{
    private void fisting(int fistAttackNumber)
    {
        Debug.Log("FistShot");
        GetComponentInParent<FistAttack>().FistShot(fistAttackNumber);
    }
}
