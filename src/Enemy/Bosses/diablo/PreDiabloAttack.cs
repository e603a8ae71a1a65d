namespace Enemy.Bosses.diablo
{
    // The numbers are the animator's "AttackType" values (Fight 2, CreateEnemy 3).
    public enum PreDiabloAttack
    {
        None,
        Jump,
        Fight,
        CreateEnemy,
        PlayTheGuitar
    }
}
