/*
 * Explodes a gas balloon in two steps. Death starts the Explode animation and schedules
 * ExecuteExplosion one second later. ExecuteExplosion swaps the balloon's intact collider for its
 * exploded one, plays a random clip and fires the ExplosionObject blast at the balloon's position.
 * Reset restores the intact collider and then the health and animator state kept by BlastedObject.
 */
using System.Linq;
using Assets.Scripts.Things;
using UnityEngine;
using Utils;

namespace Assets.Scripts.Things
{
    public class BallonScript : BlastedObject
    {
        public AudioClip[] ExplosionAudio;
        public override void Death()
        {
            // Clearing both triggers first stops a leftover Explode or Refresh request from firing
            // after this one. base.Death is not called, so its Damage trigger is skipped.
            this.Animator.ResetTrigger("Explode");
            this.Animator.ResetTrigger("Refresh");
            this.Animator.SetTrigger("Explode");
            Invoke("ExecuteExplosion", 1f);
        }

        public void ExecuteExplosion()
        {
            // Passing true includes inactive children, which is needed because the exploded
            // collider starts inactive. Single throws unless exactly one collider has each name.
            var collides = gameObject.GetComponentsInChildren<Collider2D>(true);
            collides.Single(c => c.name == "gasBalloonCollider").gameObject.SetActive(false);
            var active = collides.Single(c => c.name == "gasExplosedCollider");
            active.gameObject.SetActive(true);
            // With int arguments Range excludes the upper bound, so the index runs from 0 to
            // Length − 1. At least one clip must be assigned.
            var clipIndex = (int)Mathf.Floor(Random.Range(0, ExplosionAudio.Length));
            Sound.PlayClipAt(ExplosionAudio[clipIndex], gameObject.transform.position, true);
            ExplosionObject.Execute(gameObject, gameObject.transform.position, 9f);
        }

        public override void Reset()
        {
            // A blast still pending from the last death is dropped with it.
            CancelInvoke("ExecuteExplosion");
            var collides = gameObject.GetComponentsInChildren<Collider2D>(true);
            var active = collides.Single(c => c.name == "gasBalloonCollider").gameObject;
            active.SetActive(true);

            var close = collides.Single(c => c.name == "gasExplosedCollider").gameObject;
            close.SetActive(false);
            base.Reset();
        }
    }
}
