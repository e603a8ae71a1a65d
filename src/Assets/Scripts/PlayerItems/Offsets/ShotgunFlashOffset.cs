/*
 * Shotgun muzzle-flash offsets for up, down and horizontal aim, with the same values as
 * AKOffsetFlash; ShootGun multiplies x by the shot direction and adds y unchanged.
 */
using UnityEngine;

namespace Assets.Scripts.PlayerItems.Offsets
{
    public class ShotgunFlashOffset : Offset
    {
        public ShotgunFlashOffset()
        {
            
        }

        public override Vector2 TopDimension
        {
            get { return new Vector2(-0.7f, 3.3f); }
        }

        public override Vector2 BottomDimension
        {
            get { return new Vector2(0.9f, -0.5f); }
        }

        public override Vector2 HorizontalDimension
        {
            get { return new Vector2(-0.7f, 0.5f); }
        }
    }
}
