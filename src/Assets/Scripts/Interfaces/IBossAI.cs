/*
 * A boss's name, whether it can be hurt now, and its animator reset.
 */
namespace Assets.Scripts.Interfaces
{
    public interface IBossAI
    {
        string BossName { get; }

        bool IsVulnerable { get; }

        void SetDefaultAnimatorValue();
    }
}
