/*
 * The stages of the superman boss's kamikaze attack.
 */
namespace Enemy.Bosses.superman.Plugins
{
    public enum KamikazeStates
    {
        Prepare,
        FindHero,
        ReadyToFall,
        Falling,
        GoOutStart,
        GoOut
    }
}
