/*
 * LoadNextStage starts an asynchronous load of nextSceneName, ui_start by default, when the name
 * is not null.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class NextLevelUtil : MonoBehaviour
{
    public string nextSceneName = "ui_start";


// Use this for initialization
	void Start () {
	
	}

    public void LoadNextStage()
    {
        
        if (nextSceneName != null)
        {
            SceneManager.LoadSceneAsync(nextSceneName);
        }
    }
};
