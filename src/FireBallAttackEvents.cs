using UnityEngine;

/// <summary>
///  Класс событий анимации атки файрболлом.
/// </summary>
public class FireBallAttackEvents : MonoBehaviour
{
    /// <summary>
    /// The animation event calls this by name, so renaming it breaks the event.
    /// </summary>
    private void panda_fireball_shoot_execute()
    {
        GetComponentInParent<FireBallAttack>().ShootExecute();
    }
}
