/*
 * The two states of shooting: paused or firing.
 */
namespace Assets.Scripts.PlayerItems
{
    public enum ShootState
    {
        Paused,
        Shooting
    }
}
