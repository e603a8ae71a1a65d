/*
 * Standing bullet offsets that Submachinegun reads; it multiplies x by the shot direction and adds
 * y unchanged to CurrentTransform.
 */
using UnityEngine;

namespace Assets.Scripts.PlayerItems.Offsets
{
    public class AKOffset : Offset
    {
        public AKOffset()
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
            // Example: direction -1 places a horizontal shot 0.5 left of and 0.2 above
            // CurrentTransform.
            get { return new Vector2(0.5f, 0.2f); }
        }
    }
}
