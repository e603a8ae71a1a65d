using System.Linq;
using Spine.Unity;
using UnityEngine;

namespace Enemy
{
    // Tints the Spine skeletons of this object and its children with BlinkColor for BlinkTime
    // seconds when hit.
    public class SpineColorBlinker : MonoBehaviour
    {
        public Color BlinkColor = Color.red;
        public float BlinkTime = 0.1f;

        public void blink()
        {
            SetColor(BlinkColor);
            CancelInvoke(nameof(Restore));
            Invoke(nameof(Restore), BlinkTime);
        }

        void Restore()
        {
            SetColor(Color.white);
        }

        void SetColor(Color color)
        {
            var skeletons = GetComponentsInChildren<SkeletonAnimator>().Select(c => c.Skeleton)
                .Concat(GetComponentsInChildren<SkeletonAnimation>().Select(c => c.Skeleton));
            foreach (var skeleton in skeletons)
                skeleton.SetColor(color);
        }
    }
}
