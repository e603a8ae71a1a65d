/*
 * Boss idle plugin: Execute clears the attack animator values, sets the Idle trigger and keeps
 * InAction on for one second. It always reports itself as not vulnerable.
 */
using Assets.Scripts.Enemy;
using UnityEngine;

/// <summary>
///  Класс для управления сущностями босса.
/// </summary>
public class Idle : BasePlugin
{
    public static string ExtensionName = "Idle Plugin";

    public Animator Animator;
    public AudioClip AttackAudio;
    public GameObject Target;

    public bool IsVulnerable => false;

    private void StopAttack()
    {
        InAction = false;
    }

    private void Start()
    {
        // Replaces any Animator assigned in the inspector with the child one.
        Animator = GetComponentInChildren<Animator>();
    }

    public override void Execute()
    {
        Debug.Log($"Plugin executed: {ExtensionName}");
        InAction = true;
        Invoke("StopAttack", 1f);
        Animator.SetInteger("AttackType", 0);
        Animator.ResetTrigger("Attack");
        Animator.SetTrigger("Idle");
    }
}
