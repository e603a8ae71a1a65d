/*
 * Four states for an enemy after spotting: stop, approach, retreat, fight.
 */
namespace Assets.Scripts.Enemy.DecisionMaking
{
    public enum SpottedStates
    {
        Stop,
        MovingTo,
        MovingOut,
        Fighting
    }
}
