/*
 * Muzzle-flash offsets with the same values as ShotgunFlashOffset; Submachinegun uses x times the
 * shot direction and y as is.
 */
using UnityEngine;

namespace Assets.Scripts.PlayerItems.Offsets
{
    public class AKOffsetFlash : Offset
    {
        public AKOffsetFlash()
        {
            
        }

        /// <summary>
        /// Смещения относительно персонажа: x - влево/вправо, y - вверх/вниз
        /// </summary>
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
            // The negative x puts the horizontal flash on the side opposite the shot direction,
            // e.g. at x - 0.7 for direction 1.
            get { return new Vector2(-0.7f, 0.5f); }
        }
    }
}
