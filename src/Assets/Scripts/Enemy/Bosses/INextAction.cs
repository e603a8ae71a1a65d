namespace Assets.Scripts.Enemy.Bosses
{
    // Picks a boss's next attack and runs it.
    public interface INextAction
    {
        void ExecuteNextAction();
    }
}
