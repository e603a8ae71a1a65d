/*
 * Panda boss fireball plugin. Execute builds a fresh PandaFireball shooter and marks the plugin
 * busy, Update starts the attack animation once, and the animation event calls ShootExecute, which
 * fires three shots and schedules the end. A hit from ShotToBoss calls WeakPointStart, which makes
 * the boss vulnerable and keeps InAction on until WeakPointStop. The shooter exists only after
 * Execute, so ShootExecute must come after it.
 */
using System;
using Assets.Scripts.Enemy;
using Assets.Scripts.Enemy.Bosses;
using Assets.Scripts.Enemy.Shoots;
using Assets.Scripts.Enemy.Shoots.FireArm;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Плагин управления атаки файрболлом босса "Панды".
/// </summary>
public class FireBallAttack : BasePlugin, IHasWeakPoint
{
    public static string ExtensionName = "FireBallAttack Plugin";

    private enum State
    {
        ShootStart,
        ShootExecuted,
        ShootStop,
        WeakPointStart,
        WeakPointFinish
    }

    public GameObject Bullet;
    public Animator Animator;
    public GameObject StartFirePoint;
    private FireArmBase _shootMachine;
    public AudioClip AttackAudio;
    public GameObject Target;
    public AudioClip ShootSound;
    public AudioClip WeakPointSound;

    public AudioClip[] randomPhraseAudio;
    public AudioClip[] randomWeakPhraseAudio;

    private State _state;

    /// <summary>
    /// Only WeakPointStart sets this state, so vulnerability lasts from a weak-point hit until
    /// WeakPointStop.
    /// </summary>
    public bool IsVulnerable => _state == State.WeakPointStart;

    internal void ShootExecute()
    {
        (_shootMachine as FireArmBossBall).SetVerticalDimension(true);
        if (UnityEngine.Random.Range(0, 2) == 1)
        {
        }

        // Shots fire at 0, 0.6 and 1.2 seconds, and StopAttack follows at 5 seconds.
        MakeTheShoot();
        this.Invoke(nameof(MakeTheShoot), 0.6f);
        this.Invoke(nameof(MakeTheShoot), 1.2f);
        Invoke(nameof(StopAttack), 5);

        if (randomPhraseAudio.Length > 0)
        {
            var clip = randomPhraseAudio[UnityEngine.Random.Range(0, randomPhraseAudio.Length)];
            if (clip)
            {
                global::Utils.Sound.PlayClipAt(clip, gameObject.transform.position);
            }
        }
    }

    private void MakeTheShoot()
    {
        Utils.Sound.PlayClipAt(ShootSound, gameObject.transform.position);
        _shootMachine.Shoot(StartFirePoint.transform, -1);
    }

    public void WeakPointStart()
    {
        Utils.Sound.PlayClipAt(WeakPointSound, gameObject.transform.position);
        Animator.ResetTrigger("Attack");
        Animator.SetTrigger("Weak");
        _state = State.WeakPointStart;
        // The running phrases are stopped only when weak phrases exist, because that loop sits
        // inside this check.
        if (randomWeakPhraseAudio.Length > 0)
        {
            var clip = randomWeakPhraseAudio[UnityEngine.Random.Range(0, randomWeakPhraseAudio.Length)];
            if (clip)
            {
                global::Utils.Sound.PlayClipAt(clip, gameObject.transform.position);
            }
            if (randomPhraseAudio.Length > 0)
            {
                foreach (var item in randomPhraseAudio)
                {
                    global::Utils.Sound.StopSound(item);
                }
            }
        }
    }

    public void WeakPointStop()
    {
        _state = State.WeakPointFinish;
        Invoke(nameof(StopAttack), 1f);
    }

    private void StopAttack()
    {
        // While the weak point is open this returns early, so the 5-second timer from ShootExecute
        // cannot end the action; for example, a hit at 3 seconds keeps the plugin busy until one
        // second after WeakPointStop.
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
        // A new shooter is made on every Execute and given the animator, the target and, when one
        // is assigned, the fire point.
        _shootMachine = Enemy.Shoots.ShootFabric.Create(Assets.Scripts.Enums.EnemyWeaponType.PandaFireball, Bullet,
            AttackAudio, gameObject);
        _shootMachine.Animator = Animator;
        if (StartFirePoint)
        {
            _shootMachine.StartPoint = StartFirePoint;
        }
        _shootMachine.Target = Target;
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
}
