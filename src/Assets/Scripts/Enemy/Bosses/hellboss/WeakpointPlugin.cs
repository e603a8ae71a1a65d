/*
 * Boss plugin that opens a timed weak-point phase: Execute plays the Weakpoint animation, turns
 * off the Health IsGlassy flag and may say a random phrase, and five seconds later StopAll
 * restores the flag and ends the action.
 */
using System;
using Assets.Scripts.Enemy;
using UnityEngine;

namespace Assets.Scripts.Enemy.Bosses.hellboss
{
    /// <summary>
    /// Плагин активации слабого места.
    /// </summary>
    internal class WeakpointPlugin : BasePlugin
    {
        public static string ExtensionName = "Weakpoint Plugin";

        public Animator Animator;
        public AudioClip[] randomPhraseWeakAudio;

        public override void Execute()
        {
            Debug.Log($"Plugin executed: {ExtensionName}");
            InAction = true;
            Animator.ResetTrigger("Idle");
            Animator.ResetTrigger("Damage");
            Animator.SetTrigger("Weakpoint");
            GetComponent<global::Enemy.Bosses.Health>().IsGlassy = false;
            // An empty phrase array skips the sound, and a null entry picked at random is skipped
            // too.
            if (randomPhraseWeakAudio.Length > 0)
            {
                var clip = randomPhraseWeakAudio[UnityEngine.Random.Range(0, randomPhraseWeakAudio.Length)];
                if (clip)
                {
                    global::Utils.Sound.PlayClipAt(clip, gameObject.transform.position);
                }
            }
            Invoke(nameof(StopAll), 5f);
        }

        public void StopAll()
        {
            // A second call, or a call after the phase has already ended, changes nothing.
            if (!InAction)
                return;
            GetComponent<global::Enemy.Bosses.Health>().IsGlassy = true;
            InAction = false;
        }


    }
}
