/*
 * Drives the panda boss. Outside dialogs, once the wait has passed and the boss is alive and its
 * current plugin is idle, it runs the next attack through a BossSequenceAction built over the
 * fireball, rocket, shooting and stepping plugins. Execute records the plugin as current so its
 * InAction flag gates the next step.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Enemy;
using Assets.Scripts.Enemy.Bosses;
using Assets.Scripts.Enemy.Bosses.hellboss;
using Enemy.Bosses;
using Enemy.Bosses.panda.Plugins;
using Assets.Scripts.Interfaces;
using UnityEngine;

[RequireComponent(typeof(Health), typeof(FireBallAttack))]
public class PandaAI : MonoBehaviour, IBossAI
{
    private BossSequenceAction<PandaAttack> _actions;
    private BasePlugin _currentAction;
    private IHealth _bossHealth;
    private float _lastTime;
    private Animator _animator;
    private IDistanceMeter _distanceMeter;
    private FireBallAttack _fireballAttack;
    private Stepping _stepping;
    private ShootingAttack _shooting;
    private RocketAttack _rocket;

    /// <summary>
    /// True only during the fireball attack while the child WeakPointActivity is active; any other
    /// current plugin gives false without looking up the child.
    /// </summary>
    public bool IsVulnerable => _currentAction is FireBallAttack && GetComponentInChildren<WeakPointActivity>().IsActive;

    private void Start()
    {
        _lastTime = Time.time;
        _animator = GetComponent<Animator>();
        _bossHealth = GetComponent<IHealth>();
        _fireballAttack = GetComponent<FireBallAttack>();
        _stepping = GetComponent<Stepping>();
        _shooting = GetComponent<ShootingAttack>();
        _rocket = GetComponent<RocketAttack>();
        // Stepping has a mapping but is absent from the list, which holds Shooting three times,
        // Rocket twice and Fireball once.
        _actions = new BossSequenceAction<PandaAttack>(new Dictionary<PandaAttack, Action<PandaAttack>>
        {
            { PandaAttack.Fireball, type => { Execute(_fireballAttack); } },
            { PandaAttack.Rocket, type => { Execute(_rocket); } },
            { PandaAttack.Shooting, type => { Execute(_shooting); } },
            { PandaAttack.Stepping, type => { Execute(_stepping); } }
        }, new List<PandaAttack> { PandaAttack.Shooting, PandaAttack.Shooting, PandaAttack.Shooting, PandaAttack.Rocket, PandaAttack.Rocket, PandaAttack.Fireball });
    }

    private void Update()
    {
        if (Dialogs.Controller.IsActive)
            return;

        var inAction = _currentAction && _currentAction.InAction;
        // Random.Range with integers excludes 3, so the wait is always 2 seconds; _lastTime is
        // kept while busy, so the next attack starts right after the plugin finishes.
        if (Time.time - _lastTime >= UnityEngine.Random.Range(2, 3))
        {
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
    {

    }

    public string BossName => "Panda";
}
