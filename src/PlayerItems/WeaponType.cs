/*
 * The weapons; their values run from Handgun 0 to Firegun 8.
 */
namespace PlayerItems
{
    public enum WeaponType
    {
        Handgun,
        Fist,
        Blaster,
        Hypnoshit,
        Bazooka,
        Shootgun,
        Submachinegun,
        Machinegun,
        Firegun
    }
}
