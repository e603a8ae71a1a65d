/*
 * Flashes a UI image and plays SoundEffect at this object's position. The image fades toward Alpha
 * and back in yoyo loops, and it is hidden again when the tween completes or is killed.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Utils;

namespace Assets.Scripts.Effects
{
    public class DangerEffect: MonoBehaviour
    {
        public Image Image;
        public int Loop = 4;
        public float Duration = 0.0f;
        public float Alpha = 0.0f;
        public AudioClip SoundEffect;

        public void Activite()
        {
            Image.enabled = true;
            // Each yoyo loop runs one way, so the default of 4 loops ends back at the image's
            // starting alpha.
            Image.DOFade(Alpha,Duration).
                SetLoops(Loop, LoopType.Yoyo).
                OnComplete(delegate() { Image.enabled = false;}).
                OnKill(delegate() { Image.enabled = false;});
            Sound.PlayClipAt(SoundEffect, gameObject.transform.position);
        }
    }
}
