/*
 * The game's difficulty levels, from easiest to hardest.
 */
namespace Manager
{
    public enum DifficultyLevel
    {
        Easy,
        Normal,
        Hard
    }
}
