/*
 * Records one-time achievements. A repeat does nothing; a first completion is saved at once and
 * logged.
 */
using UnityEngine;

namespace Achievments
{
    // A completed achievement is kept in PlayerPrefs under "Achievment_<type>".
    public static class Achievment
    {
        public static void Complete(AchievmentType type)
        {
            var key = "Achievment_" + type;
            if (PlayerPrefs.GetInt(key, 0) == 1)
            {
                return;
            }
            PlayerPrefs.SetInt(key, 1);
            PlayerPrefs.Save();
            Debug.Log("Achievment completed: " + type);
        }
    }
}
