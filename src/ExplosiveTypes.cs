/// <summary>
/// The two kinds of throwable explosive in the game.
/// </summary>
public enum ExplosiveTypes
{
    Molotov,
    Grenade
}
