/*
 * Replaces FlyingAttack's drop so the flyer itself falls, once. It fires "Hit" and plays the
 * balloon sound if set. A random clip from attackAudioList, or attackAudio when the list is empty,
 * plays 0.1 seconds later. It then sets gravity to 1 and enables CamicazeBomb to handle the
 * landing.
 */
using DG.Tweening;
using UnityEngine;

namespace Enemy.Flying
{
    public class CamicazeFlyingAttack : FlyingAttack
    {
        public AudioClip BalloonDestroySound;

        public AudioClip attackAudio;
        public AudioClip[] attackAudioList;

        private bool _dropped;

        public override void DropThing()
        {
            // BombStart is not called here, so FlyingAttack.Update keeps calling DropThing while
            // the player is below. This flag makes later calls do nothing.
            if (_dropped)
            {
                return;
            }

            _dropped = true;


            anim.SetTrigger("Hit");
            if (BalloonDestroySound)
            {
                global::Utils.Sound.PlayClipAt(BalloonDestroySound, transform.position,true);
            }

            DOTween.Sequence()
            .SetDelay(0.1f)
            .OnComplete(() =>
            {
                int randomSound = UnityEngine.Random.Range(0, attackAudioList.Length);
                if (attackAudioList.Length > 0)
                {
                    global::Utils.Sound.PlayClipAt(attackAudioList[randomSound], transform.position, false);
                }
                else
                {
                    global::Utils.Sound.PlayClipAt(attackAudio, transform.position, false);
                }
            });

            GetComponent<Rigidbody2D>().gravityScale = 1f;

            GetComponent<Assets.Scripts.Enemy.Flying.CamicazeBomb>().enabled = true;
        }
    }
}
