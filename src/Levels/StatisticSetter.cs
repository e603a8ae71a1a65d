/*
 * Builds the level-select state from saved progress. Every level button is shown and locked, and
 * the lowest LevelNo is unlocked. Buttons whose LevelName equals a saved level Id are then
 * unlocked, and the highest-numbered unlocked button is selected and clicked.
 */
using System;
using System.Linq;
using Statistic;
using Statistic.DataStorage;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Levels
{
    public class StatisticSetter : MonoBehaviour
    {
        void Start()
        {
            ISaveDataRepository saveDataRepository = new SaveDataRepository();
            GameInfo gameInfo = saveDataRepository.GetAll();

            // FindObjectsOfTypeAll also returns inactive objects, so hidden buttons are found and
            // switched on here.
            var levels = Resources.FindObjectsOfTypeAll<LevelButton>();

            foreach (var item in levels)
            {
                item.gameObject.SetActive(true);
                item.IsActive = false;

            }

            LevelButton firstItem = levels.OrderBy(c => c.LevelNo).First();
            // Even with no saved levels, this first level stays open.
            firstItem.IsActive = true;

            for (int i = 0; i < gameInfo.Levels.Count; i++)
            {              
                LevelInfo item = gameInfo.Levels[i];
                try
                {
                    for (int a = 0; a < levels.Length; a++)
                    {
                        if (levels[a].LevelName == item.Id)
                        {
                            levels[a].IsActive = true;
                        }
                    }
                }
                catch (Exception)
                {
                    // A failure while matching is logged with the level Id, and the loop moves on
                    // to the next saved level.
                    Debug.LogError(item.Id);
                }

            }


            // The furthest unlocked level by LevelNo, whatever order FindObjectsOfTypeAll returns.
            GameObject obj = levels.OrderBy(c => c.LevelNo).Last(c => c.IsActive).gameObject;
            EventSystem.current.SetSelectedGameObject(obj);
            obj.GetComponent<LevelButton>().TaskOnClick();
        }

    }
}
