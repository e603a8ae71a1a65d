/*
 * Drives the hell boss. Each frame outside dialogs, it checks that the wait has passed, the boss
 * is alive and the current plugin is idle, and then runs the next attack through a
 * BossSequenceAction. Each attack kind maps to Execute on its plugin, which records that plugin as
 * current so its InAction flag gates the next step.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Enemy;
using Assets.Scripts.Enemy.Bosses;
using Assets.Scripts.Enemy.Bosses.hellboss;
using Assets.Scripts.Interfaces;
using Enemy.Bosses;
using UnityEngine;
using Zenject;

[RequireComponent(typeof(Health))]
public class HellBossAI : MonoBehaviour, IBossAI
{
    private BossSequenceAction<HellBossAttack> _actions;
    private BasePlugin _currentAction;
    private IHealth _bossHealth;
    private float _lastTime;
    private Animator _animator;
    [Inject] private IDistanceMeter _distanceMeter;
    [Inject] private CallingMinionsAttack _callingMinionsAttack;
    [Inject] private FistAttack _fistAttack;
    [Inject] private Idle _idleAttack;
    [Inject] private PalmAttack _palmAttack;
    [Inject] private FireAttack _fireAttack;
    [Inject] private WeakpointPlugin _weakPoint;
    public bool IsVulnerable => GetComponent<WeakPointActivity>().IsActive;

    private void Start()
    {
        _lastTime = Time.time;
        _animator = GetComponent<Animator>();
        _bossHealth = GetComponent<IHealth>();
        // Start fills each plugin field from components on this GameObject, replacing whatever
        // injection set.
        _callingMinionsAttack = GetComponent<CallingMinionsAttack>();
        _fistAttack = GetComponent<FistAttack>();
        _palmAttack = GetComponent<PalmAttack>();
        _idleAttack = GetComponent<Idle>();
        _fireAttack = GetComponent<FireAttack>();
        _weakPoint = GetComponent<WeakpointPlugin>();
        // The list passes attack kinds with repeats, such as four Idle and two FireAttack entries,
        // together with the map from each kind to its plugin.
        _actions = new BossSequenceAction<HellBossAttack>(
            new Dictionary<HellBossAttack, Action<HellBossAttack>>
            {
                {HellBossAttack.CallMinions, type => { Execute(_callingMinionsAttack); }},
                {HellBossAttack.Palm, type => { Execute(_palmAttack); }},
                {HellBossAttack.Fist, type => { Execute(_fistAttack); }},
                {HellBossAttack.Idle, type => { Execute(_idleAttack); }},
                {HellBossAttack.FireAttack, type => { Execute(_fireAttack); }},
                {HellBossAttack.Weakpoint, type => { Execute(_weakPoint); }}
            },
            new List<HellBossAttack> {
                HellBossAttack.Idle, HellBossAttack.Palm, HellBossAttack.Fist, HellBossAttack.CallMinions,
                HellBossAttack.Idle, HellBossAttack.Idle, HellBossAttack.Idle, HellBossAttack.FireAttack,
                HellBossAttack.FireAttack, HellBossAttack.Weakpoint, HellBossAttack.Fist
            }
        );
    }

    private void Update()
    {
        if (Dialogs.Controller.IsActive)
            return;

        // Unity's object truth test makes this false when no plugin has run yet or the plugin was
        // destroyed.
        var inAction = _currentAction && _currentAction.InAction;
        // The integer overload of Random.Range excludes its upper bound, so the wait is always 2
        // seconds.
        if (Time.time - _lastTime >= UnityEngine.Random.Range(2, 3))
        {
            // _lastTime is not reset here, so once a busy plugin finishes, the next attack starts
            // on the following frame.
            if (_bossHealth.IsDead || inAction)
                return;

            _actions.ExecuteNextAction();
            _lastTime = Time.time;
        }
    }

    public void Execute(BasePlugin plugin)
    {
        _currentAction = plugin;
        plugin.Execute();
    }

    public void SetDefaultAnimatorValue()
    {}

    public string BossName => "Hellboss";
}
