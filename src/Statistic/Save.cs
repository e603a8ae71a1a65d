/*
 * Stores per-level progress as JSON in PlayerPrefs under the key Levels. GetAll reads and parses
 * the whole GameInfo, and falls back to a new empty one on a null result or any exception. Get and
 * Save both start from it. Save replaces any entry with the same Id, appends the new one, and
 * writes the whole list back only if every Id is non-empty.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Statistic
{
    [System.Serializable]
    public class GameInfo
    {
        public List<LevelInfo> Levels;

        public GameInfo()
        {
            Levels = new List<LevelInfo>();
            Difficulty = Manager.DifficultyLevel.Easy;
        }

        public Manager.DifficultyLevel Difficulty;
    }

    [System.Serializable]
    public class LevelInfo
    {
        public string Id;
        public int Index;
    }
}

namespace Statistic.DataStorage
{
    public class SaveDataRepository : ISaveDataRepository
    {
        private string _fileName = "game";

        public SaveDataRepository(string fileName)
        {
            _fileName = fileName;
        }

        public SaveDataRepository()
        {

        }

        public LevelInfo Get(string levelId)
        {
            GameInfo data = GetAll();
            // SingleOrDefault returns null for an unknown Id and throws if two entries share it.
            return data != null && data.Levels != null ? data.Levels.SingleOrDefault(c => c.Id == levelId) : null;
        }

        public GameInfo GetAll()
        {
            try
            {
                string dataAsJson = PlayerPrefs.GetString("Levels");
                GameInfo data = JsonUtility.FromJson<GameInfo>(dataAsJson);
                if (data == null)
                {
                    data = new GameInfo();
                }
                return data;
            }
            catch
            {
                return new GameInfo();
            }
        }

        public void Save(LevelInfo levelInfo)
        {
            GameInfo gameInfo = GetAll();

            if ((gameInfo.Levels != null) && (gameInfo.Levels.Exists(c => c.Id == levelInfo.Id)))
            {
                gameInfo.Levels.Remove(gameInfo.Levels.Single(c => c.Id == levelInfo.Id));
            }

            // A replaced entry is re-added at the end, so the list follows the order of each
            // level's last save.
            gameInfo.Levels.Add(levelInfo);
            if (CheckLevels(gameInfo.Levels))
            {
                SaveAll(gameInfo);
            }
        }

        private bool CheckLevels(List<LevelInfo> levels)
        {
            foreach (var level in levels)
            {
                // One blank Id blocks the whole write, so nothing is stored, not even the valid
                // entries.
                if (level.Id == null || string.IsNullOrEmpty(level.Id))
                {
                    Debug.LogError("CheckLevels: failed, Id == null");
                    return false;
                }
            }
            return true;
        }

        public void SaveAll(GameInfo info)
        {
            PlayerPrefs.SetString("Levels", JsonUtility.ToJson(info));
            Debug.Log("SAVE GAME: " + JsonUtility.ToJson(info));
            // Writes PlayerPrefs to disk now instead of waiting for the application to quit.
            PlayerPrefs.Save();
        }
    }
}
