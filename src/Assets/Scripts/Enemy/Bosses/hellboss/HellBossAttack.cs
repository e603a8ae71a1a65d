/*
 * Six actions a hell boss can take, including idle and weakpoint.
 */
namespace Assets.Scripts.Enemy.Bosses.hellboss
{
    public enum HellBossAttack
    {
        CallMinions,
        Palm,
        Fist,
        Idle,
        FireAttack,
        Weakpoint
    }
}
