namespace Assets.Scripts.Enemy.Bosses
{
    // A boss attack that opens a weak point for a while.
    public interface IHasWeakPoint
    {
        void WeakPointStart();

        void WeakPointStop();
    }
}
