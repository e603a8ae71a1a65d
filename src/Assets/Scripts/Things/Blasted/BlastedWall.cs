/*
 * Breakable wall. Death turns off its collider and the optional UseWith object, runs
 * DestroyExplosion effects for one second, applies the base death and reports the Secret2
 * achievement. Reset restores all of it.
 */
using Things.Effects;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Scripts.Things.Blasted
{
    public class BlastedWall : BlastedObject
    {
        public GameObject Collider;
        public GameObject UseWith;

        public override void Death()
        {
            Collider.SetActive(false);
            if (UseWith)
            {
                UseWith.SetActive(false);
            }
            GetComponent<DestroyExplosion>().SetActive(true);
            // CloseExplosions stops the effects after one second; until then DestroyExplosion
            // keeps spawning them.
            Invoke("CloseExplosions", 1f);
            base.Death();
            Achievments.AchievmentRepository.Secret2Complete();
        }

        public override void Reset()
        {
            base.Reset();
            Collider.SetActive(true);
            if (UseWith)
            {
                UseWith.SetActive(true);
            }
            GetComponent<DestroyExplosion>().SetActive(false);
        }
        public void CloseExplosions()
        {
            GetComponent<DestroyExplosion>().SetActive(false);
        }
    }
}
