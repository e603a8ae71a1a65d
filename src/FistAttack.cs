/*
 * Boss fist plugin: Execute marks it busy and schedules StopAttack after three seconds, and Update
 * starts the attack animation once. Each FistShot opens the damage window on FistZone, shows a
 * dust effect, shakes the camera and plays the hit sound.
 */
using Assets.Scripts.Enemy;
using DG.Tweening;
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;

/// <summary>
///  Класс для управления сущностями босса.
/// </summary>
public class FistAttack : BasePlugin
{
    public static string ExtensionName = "FistAttack Plugin";

    private enum State
    {
        ShootStart,
        ShootExecuted,
        ShootStop,
        WeakPointStart,
        WeakPointFinish
    }

    public GameObject FistZone;
    public Animator Animator;
    public AudioClip AttackAudio;
    public GameObject DustEffect1;
    public GameObject DustEffect2;
    public AudioClip hitSound;

    private State _state;
    private int _number;
    private float DustLifetime = 1;

    private void StopAttack()
    {
        if (_state == State.WeakPointStart)
            return;
        InAction = false;
    }

    private void Start()
    {
        // The child Animator found here replaces any Animator assigned in the inspector.
        Animator = GetComponentInChildren<Animator>();
    }

    public override void Execute()
    {
        _state = State.ShootStart;
        Debug.Log($"Plugin executed: {ExtensionName}");
        InAction = true;
        // Three seconds after Execute, StopAttack clears InAction so the boss AI can choose its
        // next move.
        Invoke("StopAttack", 3f);
    }

    void Update()
    {
        if (!InAction)
            return;

        if (_state == State.ShootStart)
        {
            _state = State.ShootExecuted;
            Animator.SetInteger("AttackType", 1);
            Animator.SetTrigger("Attack");
        }
    }

    internal void FistShot(int shotNumber)
    {
        FistZone.GetComponent<ActivateDamage>().Shot();
        _number = shotNumber;
        // Shot number 1 uses the first dust effect and any other number uses the second, matching
        // StopDust.
        if (_number == 1)
        {
            DustEffect1.SetActive(true);
        }
        else
        {
            DustEffect2.SetActive(true);
        }
        // Every punch shakes the camera through the shared ProCamera2DShake instance.
        ProCamera2DShake.Instance.Shake(0.2f, new Vector2(2, 2), 11, 0.1f, 0, new Vector3(0, 0, 8), 0.01f, false);
        if (hitSound)
        {
            Utils.Sound.PlayClipAt(hitSound, transform.position);
        }
        // Each punch turns off its own dust effect, even if another punch lands within
        // DustLifetime.
        DOTween.Sequence().SetAutoKill(true)
            .SetDelay(DustLifetime)
            .OnComplete(() => StopDust(shotNumber));
    }

    private void StopDust(int shotNumber)
    {
        if (shotNumber == 1)
        {
            DustEffect1.SetActive(false);
        }
        else
        {
            DustEffect2.SetActive(false);
        }
    }
}
