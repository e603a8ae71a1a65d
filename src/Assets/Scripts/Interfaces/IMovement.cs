/*
 * Reports whether a moving object is facing left.
 */
namespace Assets.Scripts.Interfaces
{
    public interface IMovement
    {
        bool FacingLeft { get; }
    }
}
