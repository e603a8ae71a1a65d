/*
 * Reads and writes saved progress, either one level by id or everything.
 */
namespace Statistic.DataStorage
{
    public interface ISaveDataRepository
    {
        LevelInfo Get(string levelId);

        GameInfo GetAll();

        void Save(LevelInfo levelInfo);

        void SaveAll(GameInfo info);
    }
}
