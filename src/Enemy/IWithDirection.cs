namespace Enemy
{
    public interface IWithDirection
    {
        // -1 when facing left, 1 when facing right.
        int GetDirection();
    }
}
