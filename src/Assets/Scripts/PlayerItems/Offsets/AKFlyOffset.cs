/*
 * Fixed bullet offsets for up, down and horizontal aim. They equal AKOffset's except the
 * horizontal y, which is 0.1 instead of 0.2. Each getter builds a new Vector2 from constants, so
 * the values never change.
 */
using UnityEngine;

namespace Assets.Scripts.PlayerItems.Offsets
{
    public class AKFlyOffset : Offset
    {
        public AKFlyOffset()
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
            get { return new Vector2(0.5f, 0.1f); }
        }
    }
}
