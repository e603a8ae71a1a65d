namespace Assets.Scripts.Enemy.Interfaces
{
    // Movement whose turning is driven by animation events.
    public interface IChangeDirectionByEvents
    {
        void ChangeDirection();
    }
}
