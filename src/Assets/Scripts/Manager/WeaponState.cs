/*
 * Pairs a weapon type with its charge count for PlayerState.
 */
using PlayerItems;

namespace Assets.Scripts.Manager
{
    public class WeaponState
    {
        public WeaponType WeaponType;
        public int Count;
    }
}
