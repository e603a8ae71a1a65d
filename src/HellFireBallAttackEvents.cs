/*
 * Animation event that starts the parent FireAttack's shot, passing 0.
 */
using UnityEngine;

public class HellFireBallAttackEvents : MonoBehaviour
{
    private void shoot_execute()
    {
        GetComponentInParent<FireAttack>().ShootStart(0);
    }
}
