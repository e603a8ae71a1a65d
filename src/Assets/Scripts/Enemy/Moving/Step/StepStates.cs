/*
 * Two stepping states: Stepping and Staying.
 */
namespace Assets.Scripts.Enemy.Moving.Step
{
    public enum StepStates
    {
        Stepping,
        Staying
    }
}
