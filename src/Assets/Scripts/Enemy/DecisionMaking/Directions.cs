/*
 * Four directions plus None, which is the default value.
 */
namespace Assets.Scripts.Enemy.DecisionMaking
{
    public enum Directions
    {
        None,
        Up,
        Down,
        Left,
        Right
    }
}
