/*
 * The attacks that the superman boss can choose from.
 */
namespace Enemy.Bosses.superman.Plugins
{
    public enum SupermanAttack
    {
        JustGo,
        Lazer,
        Kamikaze,
        StayAndShoot
    }
}
