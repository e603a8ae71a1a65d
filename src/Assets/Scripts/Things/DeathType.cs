// The many files that name DeathType bare from other namespaces see it through this alias.
global using DeathType = Assets.Scripts.Things.DeathType;

namespace Assets.Scripts.Things
{
    public enum DeathType
    {
        NotSet,
        Fire
    }
}
