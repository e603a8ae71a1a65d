namespace Assets.Scripts.Enemy.Interfaces
{
    // Marks a thrown object that explodes (grenade, molotov).
    public interface IExplosiveObject
    {
    }
}
