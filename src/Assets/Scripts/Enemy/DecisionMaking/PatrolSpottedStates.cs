/*
 * Four states of an enemy that patrols and then spots something.
 */
namespace Assets.Scripts.Enemy.DecisionMaking
{
    public enum PatrolSpottedStates
    {
        Patrol,
        Spotted,
        Stop,
        StopAndChangeDirection
    }
}
