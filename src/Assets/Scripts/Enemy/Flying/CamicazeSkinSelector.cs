/*
 * Gives each balloon one of four skins, chosen at random on Start, on the child Animator's Spine
 * skeleton, then resets its slots to the setup pose.
 */
using UnityEngine;

namespace Assets.Scripts.Enemy.Flying
{
    public class CamicazeSkinSelector : MonoBehaviour
    {
        Animator _animator;

        readonly string[] _skins = new[] {"ballon_red", "ballon_green", "ballon_blue", "ballon_brown"};

        void Start()
        {
            _animator = GetComponentInChildren<Animator>();
            // The integer overload of Random.Range excludes its upper bound, so the index is 0 to
            // 3.
            var skin = _skins[Random.Range(0, _skins.Length)];

            _animator
                .GetComponent<Spine.Unity.SkeletonAnimator>()
                .Skeleton.SetSkin(skin);

            _animator
                .GetComponent<Spine.Unity.SkeletonAnimator>()
                .Skeleton.SetSlotsToSetupPose();
        }
    }
}
