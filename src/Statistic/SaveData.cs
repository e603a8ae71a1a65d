using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Statistic
{
    // Reads a save file (GameInfo as JSON) into named parts; a missing file reads as a new game.
    public static class SaveData
    {
        public static Dictionary<string, object> Load(string path)
        {
            var info = File.Exists(path) ? JsonUtility.FromJson<GameInfo>(File.ReadAllText(path)) : new GameInfo();
            return new Dictionary<string, object>
            {
                { "Levels", info.Levels },
                { "Difficulty", info.Difficulty }
            };
        }
    }
}
