/*
 * Runs a melee action as a small state machine in Update. Execute starts at FindHero; the next
 * frame moves to Fight, and the frame after sets attack type 2, triggers Attack and schedules
 * GoIdle 2 s later. GoIdle switches the animator to Idle, and 1 s later StopAll clears InAction,
 * so the action lasts about 3 s plus two frames. Execute has no InAction guard: a call mid-action
 * resets the state to FindHero and queues another attack and GoIdle.
 */
using System;
using Assets.Scripts.Enemy;
using DG.Tweening;
using UnityEngine;

namespace Enemy.Bosses.diablo.Plugins
{
    public class FightHeroPlugin : BasePlugin
    {
        public static string ExtensionName = "Fight HERO Plugin";
        
        public Animator Animator;
        
        public GameObject FightPoint;
        
        /// <summary>
        /// Current step of the melee sequence. Only Update advances it, and only Execute resets it.
        /// </summary>
        private FightState _state;
        public AudioClip[] randomPhraseAudio;
        public override void Execute()
        { 
            Debug.Log($"Plugin executed: {ExtensionName}");
            _state = FightState.FindHero;
            InAction = true; 
            // An empty phrase array is skipped, and a null entry plays nothing.
            if (randomPhraseAudio.Length > 0)
            {
                var randomPhrase = randomPhraseAudio[UnityEngine.Random.Range(0, randomPhraseAudio.Length)];
                if (randomPhrase)
                    global::Utils.Sound.PlayClipAt(randomPhrase, gameObject.transform.position);
            }
        }

        public void Update()
        {     
            if (!InAction)
                return;
            
            switch (_state)
            {
                case FightState.FindHero:
                    _state = FightState.Fight;
                    break;
                case FightState.Fight:
                    // The state advances before the trigger, so the attack is set and GoIdle
                    // queued only once per Execute.
                    _state = FightState.AxIsStuck;
                    
                    Animator.SetInteger("AttackType", 2);
                    Animator.SetTrigger("Attack"); 
                    // Invoke finds GoIdle by its name string, so renaming that method means
                    // changing this string too.
                    Invoke("GoIdle", 2);
                    
                    break;
                case FightState.AxIsStuck:
                    // Stays in AxIsStuck until GoIdle, queued in Fight, ends the action.
                    break;
            }
        }

        private void GoIdle()
        {
            Animator.SetInteger("AttackType", 0);
            Animator.ResetTrigger("Attack");
            Animator.SetTrigger("Idle"); 
            DOTween.Sequence().SetAutoKill(true)
                .SetDelay(1)
                .OnComplete(() =>
                {
                    StopAll();
                });
        }

        /// <summary>
        /// Ends the action at once. It is also reached from GoIdle after its 1 s delay.
        /// </summary>
        public void StopAll()
        {
            Animator.SetInteger("AttackType", 0);
            Animator.ResetTrigger("Idle"); 
            InAction = false;
        }
    }
}
