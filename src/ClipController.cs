/*
 * Plays a video cutscene, shows timed overlay panels on top of it, and then loads the next scene.
 * Start subscribes ClipController to the VideoPlayer. Each ready frame passes the playback time to
 * every ClipPanel, which fades its panel in while that time lies strictly between its show and
 * hide times and fades it out otherwise. The next scene loads when the video reaches its end, or
 * on any key press when CanSkip is set. The _isNextStageLoading flag lets only the first of these
 * open the loading screen. The optional clipSound starts once the video has finished preparing.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Utils.LoadingScreen;


public class ClipController : MonoBehaviour
{
    public VideoPlayer vPlayer;
    public List<ClipPanel> PanelsToShow = new List<ClipPanel>();
    public string nextSceneName;
    public AudioSource clipSound;
    public bool CanSkip = true;

    bool _isNextStageLoading;
    // Start is called before the first frame update   
    void Start()
    {
        // An empty list is only logged; the rest of Start still runs, and the frame callbacks then
        // do nothing.
        if(PanelsToShow.Count == 0)
        {
            Debug.Log("Have no Panels to show");
        }

        vPlayer.loopPointReached += EndReached;
        // frameReady is raised only while sendFrameReadyEvents is true, so without this line the
        // panels would get no time updates.
        vPlayer.sendFrameReadyEvents = true;
        vPlayer.frameReady += ClipFrameReady;
        vPlayer.prepareCompleted += ClipReadyToPlay;
        // Panels start hidden; each one's fade-in activates it when its time window opens.
        foreach (ClipPanel clipPanel in PanelsToShow)
        {
            clipPanel.panel.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Input.anyKey stays true while a key is held, so the flag keeps later frames from
        // repeating the skip.
        if(Input.anyKey && !_isNextStageLoading && CanSkip)
        {
            vPlayer.Stop();
            // Audio on the VideoPlayer's own object is stopped as well; clipSound is a separate
            // source and is not stopped here.
            AudioSource aSource = vPlayer.GetComponent<AudioSource>();
            if(aSource)
            {
                aSource.Stop();
            }
            LoadNextStage();
            _isNextStageLoading = true;
        }
    }

    /// <summary>
    /// Called for every decoded frame; vp.time is the playback position in seconds that each panel
    /// checks against its window.
    /// </summary>
    void ClipFrameReady(VideoPlayer vp, long frameIdx)
    {
        foreach(ClipPanel clipPanel in PanelsToShow)
        {
            clipPanel.showTimeUpdate(vp.time);
        }
    }

    void ClipReadyToPlay(VideoPlayer videoPlayer)
    {
        if(clipSound)
        {
            clipSound.Play();
        }        
    }

    void EndReached(UnityEngine.Video.VideoPlayer vp)
    {
        LoadNextStage();
    }

    void LoadNextStage()
    {
        // Later calls do nothing, so the clip ending after a skip cannot start a second load.
        if (_isNextStageLoading)
        {
            return;
        }

        _isNextStageLoading = true;
        // Stops every running DOTween tween in the game, including panel fades still in progress,
        // before the scene changes.
        DOTween.KillAll();

        // load the scene
        var levelIndex = LoadingScreen.FindLevelByName(nextSceneName);
        LoadingScreen.Show(levelIndex);
    }
}

/// <summary>
/// Serializable so that each entry can be edited in ClipController's Inspector list. It holds one
/// panel's time window and fade settings, and it caches the components found during fade-in.
/// </summary>
[System.Serializable]
public class ClipPanel
{    
    public GameObject panel;
    public double showTimeInSeconds;
    public double hideTimeInSeconds;
    /// <summary>
    /// fadeTo is the alpha reached by the fade-in; duration is the length in seconds of each fade.
    /// </summary>
    public float fadeTo = 1;
    public float duration = 0.3f;
    /// <summary>
    /// Records the last transition, so a fade runs only when the state changes rather than on every
    /// frame.
    /// </summary>
    bool isVisible;
    Image panelImg;
    Text txt;
    Image frame;

    public void showTimeUpdate(double currentTime)
    {
        // Both bounds are exclusive: with show 2.0 and hide 5.0, time 2.0 leaves the panel hidden,
        // 3.1 fades it in, and 5.0 fades it out.
        if(currentTime > showTimeInSeconds && currentTime < hideTimeInSeconds)
        {
            if(isVisible)
            {
                return;
            }
            doFadeInTransition();
            isVisible = true;
            
        } else
        {
            if(!isVisible)
            {
                return;
            }
            doFadeOutTransition();
            
            isVisible = false;
        }
    }

    void doFadeInTransition()
    {
        panel.SetActive(true);
        // The components are fetched again on each fade-in and kept in fields for
        // doFadeOutTransition.
        panelImg = panel.GetComponent<Image>();
        if (panelImg)
        {
            // Alpha is reset to 0 first, so the fade always starts from transparent whatever the
            // stored color was.
            panelImg.color = GetAlphaColor(panelImg.color, 0);
            panelImg.DOFade(fadeTo, duration);
        }
   
        txt = panel.GetComponentInChildren<Text>();
        if (txt)
        {
            txt.color = GetAlphaColor(txt.color, 0);
            txt.DOFade(fadeTo, duration);
        }

        // Looks for a child named "Frame" directly under the panel.
        frame = panel.transform.Find("Frame").GetComponent<Image>();
        if (frame)
        {
            frame.color = GetAlphaColor(frame.color, 0);
            frame.DOFade(fadeTo, duration);
        }        
    }

    /// <summary>
    /// Uses the components cached by the last fade-in, so it may run only after doFadeInTransition.
    /// Like the fade-in, it skips a component the panel does not have.
    /// </summary>
    void doFadeOutTransition()
    {
        if (panelImg)
        {
            // The fade-out starts from alpha 1, not from fadeTo, so a panel faded in to a lower
            // alpha first jumps to fully opaque.
            panelImg.color = GetAlphaColor(panelImg.color, 1);
            panelImg.DOFade(0, duration).OnComplete(() =>
            {
                // Only the component is disabled when the fade ends; the panel GameObject stays
                // active.
                panelImg.enabled = false;
            });
        }

        if (txt)
        {
            txt.color = GetAlphaColor(txt.color, 1);
            txt.DOFade(0, duration).OnComplete(() =>
            {
                txt.enabled = false;
            });
        }

        if (frame)
        {
            frame.color = GetAlphaColor(frame.color, 1);
            frame.DOFade(0, duration).OnComplete(() =>
            {
                frame.enabled = false;
            });
        }
    }

    /// <summary>
    /// Color is a struct, so this returns a copy with only alpha changed and leaves the caller's
    /// value untouched.
    /// </summary>
    Color GetAlphaColor(Color color, float alpha)
    {
        Color newColor = color;
        newColor.a = alpha;
        return newColor;
    }
}
