namespace Assets.Scripts.Enemy.DecisionMaking
{
    public interface IDecisionMaker<T>
    {
        // The state the behaviour should be in now.
        T Make();

        // Forces the decision out of its resting state (e.g. after the enemy was hit).
        void ChangeToAny();
    }
}
