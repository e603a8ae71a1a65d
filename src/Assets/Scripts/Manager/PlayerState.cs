/*
 * Snapshot of the player's loadout: the list holds one charge count per weapon type, plus the
 * selected weapon and the grenade and Molotov counts.
 */
using System.Collections.Generic;
using PlayerItems;

namespace Assets.Scripts.Manager
{
    public class PlayerState : List<WeaponState>
    {
        public WeaponType CurrentWeapon;
        public int GrenadeCount;
        public int MolotovCount;

        /// <summary>
        /// The first matching entry wins; a type that is absent gives 0.
        /// </summary>
        public int CountByType(WeaponType type)
        {
            foreach (var weaponState in this)
            {
                if (weaponState.WeaponType == type)
                {
                    return weaponState.Count;
                }
            }

            return 0;
        }

        internal void ClearAll()
        {
            Clear();
            GrenadeCount = 0;
            MolotovCount = 0;
        }
    }
}
