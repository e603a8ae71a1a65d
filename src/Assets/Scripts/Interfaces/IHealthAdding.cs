/*
 * Healing; a health pick-up passes its Count to AddHealth.
 */
namespace Assets.Scripts.Interfaces
{
    public interface IHealthAdding
    {
        void AddHealth(int health);
    }
}
