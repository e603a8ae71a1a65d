/*
 * Start wires the button's click to SetDifficultyLevel. That method writes Level into the saved
 * game info and goes straight to scene clip_1. GetCurrent reads the saved difficulty back for
 * LevelManager.LevelSetup.
 */
using Statistic;
using Statistic.DataStorage;
using UnityEngine;
using UnityEngine.UI;
using Utils.LoadingScreen;


namespace Manager
{
    public class LevelDifficulty : MonoBehaviour
    {
        public DifficultyLevel Level;

        public void SetDifficultyLevel()
        {
            ISaveDataRepository saveDataRepository = new SaveDataRepository();
            GameInfo gameInfo = saveDataRepository.GetAll();
            gameInfo.Difficulty = Level;
            // Saved before the scene change so that a later GetCurrent sees the new value.
            saveDataRepository.SaveAll(gameInfo);
            LoadingScreen.GotoWithoutLoading("clip_1");
        }

        public static DifficultyLevel GetCurrent()
        {
            ISaveDataRepository saveDataRepository = new SaveDataRepository();
            GameInfo gameInfo = saveDataRepository.GetAll();
            return gameInfo.Difficulty;
        }

        private void Start()
        {
            Button btn = gameObject.GetComponent<Button>();
            btn.onClick.AddListener(SetDifficultyLevel);
        }

    }
}
