/*
 * Plain holder for a grenade count and a Molotov count.
 */
namespace Assets.Scripts.Manager
{
    public class ThrowableWeapon
    {
        public int GrenadeCount;
        public int MolotovCount;
    }
}
