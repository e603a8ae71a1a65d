/*
 * Tweens the object's scale down to MinScale over delayToIn seconds, then, once that finishes,
 * back up to MaxScale over the same duration.
 */
using UnityEngine;
using DG.Tweening;

namespace Assets.Scripts.Common.Shadow
{
    public class ShadowManager : MonoBehaviour
    {
        public float Delay;
        public float MinScale;
        public float MaxScale;

        public void ShadowOut(float delayToIn)
        {
            transform.DOScale(MinScale, delayToIn).OnComplete(() =>
            {
                transform.DOScale(MaxScale, delayToIn);
            });
        }
    }
}
