/*
 * Flags for aim sides that can combine, so Up with Left is 5.
 */
using System;

namespace Assets.Scripts.Enums
{
    [Flags]
    public enum AimDirection
    {
        Left = 1,
        Right = 2,
        Up = 4,
        Down = 8
    }
}
