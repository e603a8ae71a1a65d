/*
 * The stages of the superman boss's laser attack and of its animation.
 */
namespace Enemy.Bosses.superman.Plugins
{
    public enum LazerShootStage
    {
        FindThePlace,
        StayAndShoot,
        ShootProcess,
        AnimationStop,
        AnimationShootProcess,
        AnimationShootStop
    }
}
