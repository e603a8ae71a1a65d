// Stand-in for Spine's Skeleton and the Spine.Unity components (plain): the skin, slot set-up, flip and tint are kept, nothing is drawn.
using UnityEngine;

namespace Spine
{
    // Serializable in the stand-in only so that an Instantiate copies it: each instance has its own Skeleton, as in Unity.
    [System.Serializable]
    public class Skeleton
    {
        // Stand-in only: the skin last set, and the skin whose attachments the slots show since the last SetSlotsToSetupPose.
        public string SkinName { get; private set; }
        public string SlotsSkinName { get; private set; }
        public bool FlipX { get; set; }
        // Stand-in only: the tint last set with SetColor.
        public Color Color { get; private set; } = Color.white;

        public void SetColor(Color color) => Color = color;

        public void SetSkin(string skinName) => SkinName = skinName;

        public void SetSlotsToSetupPose() => SlotsSkinName = SkinName;
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public Skeleton Skeleton { get; } = new Skeleton();
    }

    public class SkeletonAnimator : MonoBehaviour
    {
        public Skeleton Skeleton { get; } = new Skeleton();
    }

    public class SkeletonUtility : MonoBehaviour
    {
        SkeletonAnimation _skeletonAnimation;

        public SkeletonAnimation skeletonAnimation
        {
            get => _skeletonAnimation != null ? _skeletonAnimation : _skeletonAnimation = GetComponent<SkeletonAnimation>();
            set => _skeletonAnimation = value;
        }
    }
}
