/*
 * An object that can be put back by a respawn.
 */
namespace Manager
{
    public interface IRespawning
    {
        void Respawn();
    }
}
