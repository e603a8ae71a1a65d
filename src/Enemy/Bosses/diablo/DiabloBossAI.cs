/*
 * Runs the Diablo boss's attack loop. Start collects the attack plugins and builds a
 * BossSequenceAction that maps each PreDiabloAttack value to a call of Execute with the matching
 * plugin. Update asks the sequence for its next action once at least two seconds have passed,
 * unless a dialog is open, the boss is dead, or the current plugin is still in action. Execute
 * resets the animator's attack state and remembers the plugin as the current action, so Update can
 * wait on it.
 */
using Assets.Scripts.Enemy.Bosses.diablo.Plugins;
using Enemy.Bosses.diablo.Plugins;
using System;
using System.Collections.Generic;
using Assets.Scripts.Enemy;
using Zenject;
using Assets.Scripts.Interfaces;
using Assets.Scripts.Enemy.Bosses;
using Dialogs;
using UnityEngine;

namespace Enemy.Bosses.diablo
{
    [RequireComponent(typeof(Health), typeof(FightHeroPlugin), typeof(JumpToHeroPlugin))]
    public class DiabloBossAI : MonoBehaviour, IBossAI
    {
        BossSequenceAction<PreDiabloAttack> _actions;
        
        BasePlugin _currentAction;
        IHealth _bossHealth;
        float _lastTime;
        Animator _animator;
        
        [Inject]
        IDistanceMeter _distanceMeter;


        BasePlugin _jumpAttack;
        BasePlugin _fightAttack;
        BasePlugin _createEnemy;
        BasePlugin _playGuitar;

        /// <summary>
        /// Reads the IsActive flag of the WeakPointActivity in the children on every access.
        /// </summary>
        public bool IsVulnerable => GetComponentInChildren<Assets.Scripts.Enemy.Bosses.hellboss.WeakPointActivity>().IsActive;


        void Start()
        {
            _lastTime = Time.time;
            _animator = GetComponentInChildren<Animator>();
            _bossHealth = GetComponent<IHealth>();

            _jumpAttack = GetComponent<JumpToHeroPlugin>();
            _fightAttack = GetComponent<FightHeroPlugin>();
            _createEnemy = GetComponent<CreateEnemyPlugin>();
            _playGuitar = GetComponent<PlayGuitarPlugin>();


            // Fight has a handler in the dictionary, but the list passed second holds only
            // PlayTheGuitar, Jump and CreateEnemy.
            _actions = new BossSequenceAction<PreDiabloAttack>(
                new Dictionary<PreDiabloAttack, Action<PreDiabloAttack>>()
                {
                    {PreDiabloAttack.Jump,          (type)=>{Execute(_jumpAttack);}},
                    {PreDiabloAttack.Fight,         (type)=>{Execute(_fightAttack);}},
                    {PreDiabloAttack.CreateEnemy,         (type)=>{Execute(_createEnemy);}},
                    {PreDiabloAttack.PlayTheGuitar, (type)=>{Execute(_playGuitar);}}
                },
                new List<PreDiabloAttack>() { PreDiabloAttack.PlayTheGuitar, PreDiabloAttack.Jump, PreDiabloAttack.CreateEnemy });

            // If the animator is still on the CreateEnemy attack type, Idle is triggered before
            // the Reset trigger.
            if (_animator.GetInteger("AttackType") == (int)PreDiabloAttack.CreateEnemy)
            {   
                _animator.SetTrigger("Idle");
            }
            _animator.SetTrigger("Reset");
        }


        void Update()
        {
            if (Dialogs.Controller.IsActive) return;

            // The Unity object bool check treats a missing or destroyed plugin as not in action.
            var inActions = _currentAction && _currentAction.InAction;
            // The integer overload of Random.Range excludes its maximum, so it always returns 2
            // and the interval is two seconds.
            if (Time.time - _lastTime >= UnityEngine.Random.Range(2, 3))
            {
                // Returns before _lastTime is updated. The timer stays expired, so the next action
                // fires on the first frame the boss is free.
                if ((_bossHealth != null && _bossHealth.IsDead) || inActions) return;
                _actions.ExecuteNextAction();
                _lastTime = Time.time;
            }
        }

        public void Execute(BasePlugin plugin)
        {
            // Clears the previous attack type and any pending Reset trigger from Start before the
            // new plugin runs.
            _animator.SetInteger("AttackType", (int)PreDiabloAttack.None);
            _animator.ResetTrigger("Reset");
            _currentAction = plugin;
            plugin.Execute();
        }

        public void SetDefaultAnimatorValue()
        {
            // Marks the boss as grounded and cancels a pending Idle trigger.
            _animator.SetBool("IsGrounded", true);
            _animator.ResetTrigger("Idle");
        }

        public string BossName => "Diablo";
    }
}
