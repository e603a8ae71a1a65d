/*
 * Lists three attack kinds: Fist, Jump and Sofit.
 */
namespace Assets
{
    public enum AttackType
    {
        Fist,
        Jump,
        Sofit
    }
}
