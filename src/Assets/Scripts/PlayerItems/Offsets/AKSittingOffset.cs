/*
 * Bullet offsets that Submachinegun uses for a sitting hero; it reads only HorizontalDimension,
 * because up and down aims take BulletOffset.
 */
using UnityEngine;

namespace Assets.Scripts.PlayerItems.Offsets
{
    public class AKSittingOffset : Offset
    {
        public AKSittingOffset()
        {
            
        }

        /// <summary>
        /// Смещения относительно персонажа: x - влево/вправо, y - вверх/вниз
        /// </summary>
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
            // A sitting horizontal shot starts 0.4 below CurrentTransform instead of AKOffset's
            // 0.2 above.
            get { return new Vector2(0.5f, -0.4f); }
        }
    }
}
