/*
 * Plays a splash video and, when vPlayer reaches its loop point at the end, starts loading
 * nextSceneName asynchronously; vPlayer must be assigned before Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;

public class SplashController : MonoBehaviour
{
    public VideoPlayer vPlayer;

    public string nextSceneName = "ui_start";
	// Use this for initialization
	void Start ()
	{
	    vPlayer.loopPointReached += EndReached;
	}

    void EndReached(UnityEngine.Video.VideoPlayer vp)
    {
        SceneManager.LoadSceneAsync(nextSceneName);
    }
}
