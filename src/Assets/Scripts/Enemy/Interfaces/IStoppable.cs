namespace Assets.Scripts.Enemy.Interfaces
{
    // An enemy that can be held still for a while (after a hit or its own swing).
    public interface IStoppable
    {
        void Stop(float pause = 1f);
    }
}
