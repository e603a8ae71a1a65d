/*
 * An object that can be frozen and later unfrozen again.
 */
namespace Assets.Scripts.Player
{
    public interface IFreezable
    {
        void Freeze();

        void UnFreeze();
    }
}
