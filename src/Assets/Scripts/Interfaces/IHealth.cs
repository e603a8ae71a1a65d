/*
 * Health that takes damage with a death type (NotSet by default) and can be reset.
 */
namespace Assets.Scripts.Interfaces
{
    public interface IHealth
    {
        void TakeDamage(float amount, DeathType deathType = DeathType.NotSet);

        bool IsDead { get; }

        int Left { get; }

        void Reset();
    }
}
