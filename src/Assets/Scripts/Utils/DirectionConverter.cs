/*
 * Maps a set of aim flags to the animator's AimType; Up is checked before Down, so Up with Down
 * gives 1, and Left or Right alone give 0.
 */
using Assets.Scripts.Enums;

namespace Assets.Scripts.Utils
{
    // The hero animator's "AimType": 0 straight ahead, 1 up, 2 down.
    public static class DirectionConverter
    {
        public static int Convert(AimDirection direction)
        {
            if ((direction & AimDirection.Up) == AimDirection.Up)
            {
                return 1;
            }

            if ((direction & AimDirection.Down) == AimDirection.Down)
            {
                return 2;
            }

            return 0;
        }
    }
}
