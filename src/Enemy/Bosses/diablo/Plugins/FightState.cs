/*
 * The states that a boss's fight plugin moves between.
 */
namespace Enemy.Bosses.diablo.Plugins
{
    public enum FightState
    {
        FindHero,
        Fight,
        AxIsStuck
    }
}
