/*
 * Abstract set of three 2D offsets, for up, down and horizontal aim, that weapons pick from by the
 * hero's AimDirection.
 */
using UnityEngine;

namespace Assets.Scripts.PlayerItems.Offsets
{
    public abstract class Offset
    {
        protected Offset()
        {
            
        }

        public abstract Vector2 TopDimension { get; }

        public abstract Vector2 BottomDimension { get; }

        public abstract Vector2 HorizontalDimension { get; }
    }
}
