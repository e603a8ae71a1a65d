namespace Assets.Scripts.Enemy.Interfaces
{
    // Marks an enemy's attack component.
    public interface IEnemyAttack
    {
    }
}
