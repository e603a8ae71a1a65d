/*
 * Boss palm plugin: Execute marks it busy, plays the palm sound and schedules StopAll after three
 * seconds. Update starts the attack animation once, and PalmShot opens the FistZone damage window
 * and spawns a Bullet at every point.
 */
using Assets.Scripts.Enemy;
using UnityEngine;

/// <summary>
///  Класс для управления сущностями босса.
/// </summary>
public class PalmAttack : BasePlugin
{
    public static string ExtensionName = "Palm Plugin";

    private enum State
    {
        ShootStart,
        ShootExecuted,
        ShootStop
    }

    public GameObject[] Points;
    public GameObject FistZone;
    public AudioClip palmSound;
    public Animator Animator;
    public GameObject Bullet;
    private State _state;

    internal void PalmShot()
    {
        FistShot();
        // Bullets are spawned unrotated at each point's position; with no points, only the damage
        // window opens.
        foreach (var point in Points)
            Instantiate(Bullet, point.transform.position, Quaternion.identity);
    }

    void Update()
    {
        if (!InAction)
            return;
        // Switching to ShootExecuted sets the trigger only on the first frame after Execute.
        if (_state == State.ShootStart)
        {
            _state = State.ShootExecuted;
            Animator.SetInteger("AttackType", 2);
            Animator.SetTrigger("Attack");
        }
    }

    private void StopAll()
    {
        Animator.SetInteger("AttackType", 0);
        Animator.ResetTrigger("Attack");
        InAction = false;
    }

    public override void Execute()
    {
        _state = State.ShootStart;
        Debug.Log($"Plugin executed: {ExtensionName}");
        InAction = true;
        if (palmSound)
        {
            Utils.Sound.PlayClipAt(palmSound, transform.position);
        }
        Invoke(nameof(StopAll), 3f);
    }

    internal void FistShot()
    {
        FistZone.GetComponent<ActivateDamage>().Shot();
    }
}
