/*
 * Sitting shotgun offsets; ShootGun reads only HorizontalDimension, so a sitting horizontal shot
 * starts 0.5 forward at CurrentTransform's own height.
 */
using UnityEngine;

namespace Assets.Scripts.PlayerItems.Offsets
{
    public class ShotgunSittingOffset : Offset
    {
        public ShotgunSittingOffset()
        {
            
        }

        public override Vector2 TopDimension
        {
            get { return new Vector2(-0.7f, 5f); }
        }

        public override Vector2 BottomDimension
        {
            get { return new Vector2(0.9f, -0.8f); }
        }

        public override Vector2 HorizontalDimension
        {
            get { return new Vector2(0.5f, 0f); }
        }
    }
}
