/*
 * Keeps running counts of deaths, kills and blown-up cars. Only the car count completes an
 * achievement. The counters are written without saving, and the save happens when this component
 * is destroyed.
 */
using UnityEngine;

namespace Achievments
{
    // The stats behind the achievements, counted over every game in PlayerPrefs. LevelManager adds
    // it to the level, which saves the stats when it ends.
    public class AchievmentRepository : MonoBehaviour
    {
        private const string FLINT_DEATHS = "Stat_FlintDeaths";
        private const string KILLINGS = "Stat_Killings";
        private const string BLOWN_CARS = "Stat_BlownCars";
        private const int CARS_FOR_ACHIEVMENT = 10;

        private static int FlintDeaths
        {
            get { return PlayerPrefs.GetInt(FLINT_DEATHS, 0); }
        }

        private static int Killings
        {
            get { return PlayerPrefs.GetInt(KILLINGS, 0); }
        }

        private static int BlownCars
        {
            get { return PlayerPrefs.GetInt(BLOWN_CARS, 0); }
        }

        public static void AddFlintDeath()
        {
            // The counter is only set here; it is written to disk by SaveStat.
            PlayerPrefs.SetInt(FLINT_DEATHS, FlintDeaths + 1);
        }

        public static void AddKilling()
        {
            PlayerPrefs.SetInt(KILLINGS, Killings + 1);
        }

        /// <summary>
        /// The check reads the count after it is incremented, so the tenth car completes the
        /// achievement. From then on Complete returns early on every further car.
        /// </summary>
        public static void BlowUp10Cars()
        {
            PlayerPrefs.SetInt(BLOWN_CARS, BlownCars + 1);
            if (BlownCars >= CARS_FOR_ACHIEVMENT)
            {
                Achievment.Complete(AchievmentType.BlowUp10Cars);
            }
        }

        public static void Secret2Complete()
        {
            Achievment.Complete(AchievmentType.Secret2);
        }

        public static void SaveStat()
        {
            PlayerPrefs.Save();
        }

        private void OnDestroy()
        {
            SaveStat();
        }
    }
}
