/*
 * Runs a guitar attack. Execute turns the boss toward the player, starts the attack animation, and
 * schedules two ShootStart volleys at 0.3 s and 1.4 s. Each volley pulses Amplifiers[0], then [1],
 * then both, 0.5 s apart. Amplifier.ShootStart only sets the Active trigger; bullets come from
 * Amplifier.Shoot, which AmplifierEvents calls from an animation event. After 3 s the animator
 * returns to Idle if it still exists, and InAction is cleared.
 */
using DG.Tweening;
using Enemy.Bosses.diablo.Things;
using UnityEngine;
using Utils;

namespace Enemy.Bosses.diablo.Plugins
{
    public class PlayGuitarPlugin : Assets.Scripts.Enemy.BasePlugin
    {
        public static string ExtensionName = "PlayGuitarPlugin Plugin";
        
        public Animator Animator;
        
        public GameObject[] ShootPoint;

        public Amplifier[] Amplifiers;


        public GameObject Bullet;
        
        public AudioClip[] randomPhraseAudio;

        public override void Execute()
        {
            // Logged before the guard, so ignored repeat calls still log.
            Debug.Log($"Plugin executed: {ExtensionName}");
            if (InAction)
                return;
            Turn(); 
            InAction = true;
         
            DOTween.Sequence().SetAutoKill(true)
                .OnPlay(() =>
                {
                    Animator.SetInteger("AttackType", 3);
                    Animator.SetTrigger("Attack");
                    // These sequences start when the outer one plays; the whole action ends only
                    // when that outer one completes, 3 s later, after the second volley's last
                    // pulse (1.4 s + 3 x 0.5 s).
                    DOTween.Sequence().SetDelay(0.3f)
                        .OnComplete(ShootStart);
                    DOTween.Sequence().SetDelay(1.4f)
                        .OnComplete(ShootStart);
                })
                .SetDelay(3)
                .OnComplete(() =>
                {
                    // Skips the animator calls if it was destroyed during the 3 s wait; InAction
                    // is cleared either way.
                    if (Animator)
                    {
                        Debug.Log("Idle");
                        Animator.SetInteger("AttackType", 0);
                        Animator.ResetTrigger("Attack");
                        Animator.SetTrigger("Idle");   
                    }
                    InAction = false;
                });
            
            // An empty phrase array is skipped, and a null entry plays nothing.
            if (randomPhraseAudio.Length > 0)
            {
                var randomPhrase = randomPhraseAudio[Random.Range(0, randomPhraseAudio.Length)];
                if (randomPhrase)
                    Sound.PlayClipAt(randomPhrase, gameObject.transform.position);
            }
        }

        private void Turn()
        {
            var targetHero = GameObject.FindGameObjectWithTag("Player");

            // Identity when the player is strictly to the left, otherwise the y=180 rotation.
            transform.rotation = targetHero.transform.position.x < gameObject.transform.position.x
                ? Quaternion.identity
                : new Quaternion(0, 180, 0, 0);
        }


        private void ShootStart()
        {
            // Needs at least two amplifiers. The first volley pulses at 0.8, 1.3 and 1.8 s and the
            // second at 1.9, 2.4 and 2.9 s, so each amplifier is triggered four times.
            DOTween.Sequence().SetAutoKill(true)
                .SetDelay(0.5f)
                .OnComplete(() =>
                {
                    Amplifiers[0].ShootStart();
                    DOTween.Sequence().SetAutoKill(true) 
                        .SetDelay(0.5f)
                        .OnComplete(() =>
                        {
                            Amplifiers[1].ShootStart();
                            DOTween.Sequence().SetAutoKill(true)
                                .SetDelay(0.5f)
                                .OnComplete(() =>
                                {
                                    Amplifiers[0].ShootStart();
                                    Amplifiers[1].ShootStart();
                                });
                        });
                });
        }
    }
}
