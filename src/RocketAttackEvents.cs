using UnityEngine;

/// <summary>
///  Класс событий анимации атки ракетой.
/// </summary>
public class RocketAttackEvents : MonoBehaviour
{
    private void rocketStart()
    {
        Debug.Log("RocketStart");
        // The RocketAttack component must be on a parent of the animator object.
        GetComponentInParent<RocketAttack>().RocketStart();
    }
}
