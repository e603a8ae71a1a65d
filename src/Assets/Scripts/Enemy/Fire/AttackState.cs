/*
 * Two fire-enemy states: Attack and Chasing.
 */
namespace Assets.Scripts.Enemy.Fire
{
    public enum AttackState
    {
        Attack,
        Chasing
    }
}
