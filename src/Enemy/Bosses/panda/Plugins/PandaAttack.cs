/*
 * The attacks that the panda boss can use.
 */
namespace Enemy.Bosses.panda.Plugins
{
    public enum PandaAttack
    {
        Fireball,
        Rocket,
        Shooting,
        Stepping
    }
}
