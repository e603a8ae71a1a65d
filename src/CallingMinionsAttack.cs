/*
 * Boss plugin for summoning minions: Execute marks it busy and plays the start sound, Update then
 * starts the attack animation once, and CallingStart hands the prefab and delay to the respawn
 * activator.
 */
using Assets.Scripts.Enemy;
using Enemy;
using UnityEngine;

/// <summary>
///  Класс для управления сущностями босса.
/// </summary>
public class CallingMinionsAttack : BasePlugin
{
    public Animator Animator;
    public RespawnPointsActivator Activator;
    public GameObject PrebornPrefab;
    public AudioClip soundStart;

    public static string ExtensionName = "CallingMinionsAttack Plugin";

    private enum State
    {
        ShootStart,
        ShootExecuted,
        ShootStop
    }

    public float BornTime = 1;

    private State _state;

    public bool IsVulnerable => true;

    internal void CallingStart()
    {
        // The activator first receives the prefab and BornTime, then is told to return to its
        // default state.
        Activator.ActivitePreborn(PrebornPrefab, BornTime);
        Activator.SetDefaultState();
    }

    void Update()
    {
        if (!InAction)
            return;
        if (_state == State.ShootStart)
        {
            _state = State.ShootExecuted;
            Animator.SetInteger("AttackType", 4);
            Animator.SetTrigger("Attack");
        }
    }


    /// <summary>
    /// This is the only place here that clears InAction, so a boss AI waiting on InAction sees the
    /// plugin busy until StopAll runs.
    /// </summary>
    public void StopAll()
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
        if (soundStart)
        {
            Utils.Sound.PlayClipAt(soundStart, transform.position);
        }
    }
}
