namespace Assets.Scripts.Base
{
    // Holds the current state of T. It has no state until the first InOut, so no state is
    // mistaken for the first value of T.
    public class StateMachine<T> where T : struct
    {
        public T? CurrentState { get; private set; }

        // Leaves the current state and enters the given one.
        public void InOut(T state)
        {
            CurrentState = state;
        }
    }
}
