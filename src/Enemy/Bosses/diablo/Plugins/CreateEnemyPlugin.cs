/*
 * Runs a summon action. Execute sets attack type 3 and the Attack trigger, asks the
 * RespawnPointsActivator to pre-spawn EnemyPrefab with BornTime, then resets that activator. After
 * a 5 s delay the animator returns to attack type 0 and InAction is cleared. Execute also plays a
 * random phrase and the guitar clip at the boss's position when those are set.
 */
using Assets.Scripts.Enemy;
using DG.Tweening;
using UnityEngine;
using Utils;

namespace Enemy.Bosses.diablo.Plugins
{
    public class CreateEnemyPlugin : BasePlugin
    {
        public static string ExtensionName = "CreateEnemyPlugin Plugin";
        
        public float BornTime = 1f;
        public Animator Animator;
        public GameObject EnemyPrefab;
        public RespawnPointsActivator Activator;
        public AudioClip[] randomPhraseAudio;
        public AudioClip guitarSound;

        public override void Execute()
        {
            // A repeat call mid-action is ignored until the 5 s sequence clears InAction.
            if (InAction)
                return;

            Debug.Log($"Plugin executed: {ExtensionName}");
            InAction = true;
            
            // The animation, spawn request and reset run in the OnPlay callback. InAction stays
            // true until OnComplete clears it.
            DOTween.Sequence().SetAutoKill(true)
                .OnPlay(() =>
                {
                    Animator.SetInteger("AttackType", 3);
                    Animator.SetTrigger("Attack");  
                    Activator.ActivitePreborn(EnemyPrefab, BornTime);
                    Activator.SetDefaultState(); 
                })
                .SetDelay(5)
                .OnComplete(() =>
                {
                    Animator.SetInteger("AttackType", 0);
                    Animator.ResetTrigger("Attack");
                    InAction = false; 
                });

            // An empty phrase array is skipped, and a null entry plays nothing.
            if (randomPhraseAudio.Length > 0)
            {
                var randomPhrase = randomPhraseAudio[Random.Range(0, randomPhraseAudio.Length)];
                if (randomPhrase)
                    global::Utils.Sound.PlayClipAt(randomPhrase, gameObject.transform.position);
            }

            if (guitarSound)
                global::Utils.Sound.PlayClipAt(guitarSound, gameObject.transform.position);
        }

        public void Update()
        {
            if (!InAction)
                return;
        }
    }
}
