/*
 * Three point states: Watching, Sleep and Danger.
 */
namespace Assets.Scripts.Enemy.Bosses.superman
{
    public enum PointStates
    {
        Watching,
        Sleep,
        Danger
    }
}
