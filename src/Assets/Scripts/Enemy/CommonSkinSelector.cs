/*
 * On start, applies a skin name chosen at random from Skins to the Spine skeleton behind Animator,
 * then resets its slots to the setup pose.
 */
namespace Assets.Scripts.Enemy
{
	using UnityEngine;

	public class CommonSkinSelector : MonoBehaviour 
	{
		
		public Animator Animator;

		public string[] Skins = new string[] { };

		// Use this for initialization
		void Start () 
		{
			var skin = Skins[Random.Range(0, Skins.Length)];

			Animator.GetComponent<Spine.Unity.SkeletonAnimator>().Skeleton.SetSkin(skin);
			Animator.GetComponent<Spine.Unity.SkeletonAnimator>().Skeleton.SetSlotsToSetupPose();
		}

	}
}
