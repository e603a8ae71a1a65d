/*
 * Toilet that blows up on death. Death sets Explode. After 0.2 seconds ExecuteExplosion plays a
 * random clip, activates an optional ExplosionNew and starts DestroyExplosion effects. After 1
 * second StopExplosion swaps ActiveCollider for DisableCollider, deactivates the ActivatingObject
 * components on this object and stops the effects. Reset swaps the colliders back before restoring
 * base state.
 */
using Assets.Scripts.Enemy;
using Assets.Scripts.Interfaces;
using Assets.Scripts.Things;
using System.Linq;
using Things.Effects;
using UnityEngine;
using Utils;

namespace Assets.Scripts.Things
{
    public class ToiletBlast : BlastedObject
    {
        public AudioClip[] ExplosionAudio;
        public GameObject ActiveCollider;
        public GameObject DisableCollider;
       
        public override void Death()
        {
            // Clearing both triggers first drops any queued Explode or Refresh, so only the new
            // Explode fires.
            this.Animator.ResetTrigger("Explode");
            this.Animator.ResetTrigger("Refresh");
            this.Animator.SetTrigger("Explode");
            Invoke("ExecuteExplosion", 0.2f);
            Invoke("StopExplosion", 1f);
        }

        public void ExecuteExplosion()
        {
            // The int Range excludes the upper bound, so at least one clip must be assigned.
            int clipIndex = (int)Mathf.Floor(Random.Range(0, ExplosionAudio.Length));
            Sound.PlayClipAt(ExplosionAudio[clipIndex], gameObject.transform.position, true);
            var part = GetComponent<ExplosionNew>();
            if (part)
            {
                part.Activate();
            }
            GetComponent<DestroyExplosion>().SetActive(true);
            
        }

        private void StopExplosion()
        {
            ActiveCollider.SetActive(false);
            DisableCollider.gameObject.SetActive(true);

            // ToiletBlast is itself an ActivatingObject through BlastedObject, so this list
            // includes this component.
            var activatingObjects = GetComponents<ActivatingObject>();
            if (activatingObjects.Length > 0)
            {
                activatingObjects.ToList().ForEach((c) => {
                    c.Deactivate();
                });
            }
            GetComponent<DestroyExplosion>().SetActive(false);
        }

        public override void Reset()
        {
            ActiveCollider.SetActive(true);
            DisableCollider.SetActive(false);

            base.Reset();
        }
    }
}
