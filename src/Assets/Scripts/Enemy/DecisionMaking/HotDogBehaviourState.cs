/*
 * Four hot-dog behaviour phases, from Idle through Attack to GoBack.
 */
namespace Assets.Scripts.Enemy.DecisionMaking
{
    public enum HotDogBehaviourState
    {
        Idle,
        Prepare,
        Attack,
        GoBack
    }
}
