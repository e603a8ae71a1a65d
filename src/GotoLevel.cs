/*
 * A level exit trigger: when the player enters, it starts the camera exit transition, and half a
 * second later it saves statistics and the next level name, then loads either the records scene or
 * the loading screen for the next level number.
 */
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;
using System.Timers;
using Utils.LoadingScreen;
using UnityEngine.SceneManagement;

public class GoToLevel : MonoBehaviour
{
    public string NextLevelName;
    public int NextLevelNumber = 1;
    public bool ShowRecords = true;

    void Start()
    {
        if (string.IsNullOrEmpty(NextLevelName))
        {
            return;
        }

        // When a name is set, the number looked up for it replaces the inspector value.
        NextLevelNumber = LoadingScreen.FindLevelByName(NextLevelName);
        
    }
    void OnTriggerEnter2D(Collider2D col)
    {
        Debug.Log("new Level");
        if (col.gameObject.CompareTag("Player"))
        {
            ProCamera2DTransitionsFX.Instance.TransitionExit();

            Invoke("LoadNext", 0.5f);
        }
    }

    void LoadNext()
    {
        Statistic.Statistic.Save();
        Statistic.Statistic.SaveNextLevel(NextLevelName);

        if (ShowRecords)
        {
            SceneManager.LoadSceneAsync("records");
        }
        else
        {
            LoadingScreen.Show(NextLevelNumber);
        }
    }
}
