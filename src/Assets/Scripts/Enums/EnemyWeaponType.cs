namespace Assets.Scripts.Enums
{
    // The guns that ShootFabric can build for an enemy.
    public enum EnemyWeaponType
    {
        PandaFireball
    }
}
