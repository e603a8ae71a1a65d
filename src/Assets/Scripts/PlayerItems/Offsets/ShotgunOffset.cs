/*
 * Standing shotgun bullet offsets that ShootGun reads; a horizontal shot starts 0.5 forward of and
 * 0.5 above CurrentTransform.
 */
using UnityEngine;

namespace Assets.Scripts.PlayerItems.Offsets
{
    public class ShotgunOffset : Offset
    {
        public ShotgunOffset()
        {
            
        }

        public override Vector2 TopDimension
        {
            // Up and down aims use these values even while the hero sits.
            get { return new Vector2(-0.7f, 5f); }
        }

        public override Vector2 BottomDimension
        {
            get { return new Vector2(0.9f, -0.8f); }
        }

        public override Vector2 HorizontalDimension
        {
            get { return new Vector2(0.5f, 0.5f); }
        }
    }
}
