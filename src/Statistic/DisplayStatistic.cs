/*
 * Results screen that counts up enemy kills, flint kills and stage time from StatisticInfo, then
 * reveals the rank. Awake builds four ordered steps, and Update starts the next one whenever none
 * is running. Each count-up coroutine clears _inAction when it finishes so the next step can
 * begin. Any key or the exit button first skips to the final values; a later press plays the
 * camera exit transition and loads the next level after 1 s. _activated stops the sequencing and
 * any running coroutine, and only _statisticCounted allows leaving.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Statistic;
using Com.LuisPedroFonseca.ProCamera2D;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Utils;
using Utils.LoadingScreen;

namespace Statistic
{
    public class DisplayStatistic : MonoBehaviour
    {
        public Text FlintKills;
        public Text EnemyKills;
        public Text StageTime;
        public Text Rank;

        private Button _exitButton;

        public AudioClip btnClickAudio;

        public Button ExitButton;

        public AudioClip AddSound;
        private bool _inAction;
        private Dictionary<int, Action> actions;
        private bool _statisticCounted;
        private AsyncOperation _sceneAsync;
        private bool _activated;
        private bool _leaving;
        /// <summary>
        /// Index of the last step started; -1 means none, so the first Update runs step 0.
        /// </summary>
        private int _currentAction = -1;

        void Start()
        {
            InitUI();
           
        }
        void Awake()
        {
            _activated = false;
            // Steps run in key order 0 to 3; step 3 sets both flags, which ends the sequence and
            // allows leaving.
            actions = new Dictionary<int, Action>
            {
                {0, () => { PrintValue(EnemyKills, StatisticInfo.EnemyKills); }},
                {1, () => { PrintValue(FlintKills, StatisticInfo.FlintKills); }},
                {2, () => { PrintTime(StageTime, StatisticInfo.StageTime); }},
                {3,
                 () =>
                 {
                     Rank.text = Statistic.GetRank();
                     Rank.GetComponent<Animator>().SetTrigger("Active");
                     _activated = true;
                     _statisticCounted = true;
                 }
                }
            };
        }
        // Update is called once per frame
        void Update()
        {
            if (Input.anyKeyDown)
            {
                OnMyButtonClick();
                   return;
            }

            // After a skip or the rank reveal, no more steps start.
            if (_statisticCounted || _activated)
            {
                return;
            }

            if (_inAction)
            {
                return;
            }

            // Step 3 has already run; with four steps the last index is 3.
            if (_currentAction >= (actions.Count - 1))
            {
                return;
            }

            if (!_inAction)
            {
                _currentAction++;
            }

            // Steps 0 to 2 set _inAction before starting their coroutine, so later frames wait
            // until it clears.
            actions[_currentAction]();
        }

        void PrintValue(Text field, int max)
        {
            
            _inAction = true;
            
            StartCoroutine(AddValue(field, max));
        }

        void PrintTime(Text field, TimeSpan max)
        {
            _inAction = true;
            StartCoroutine(AddValue(field, max));
        }
        /// <summary>
        /// Shows 1, 2 and so on up to max, playing AddSound each step. It advances at most one step
        /// per frame, and only once more than 0.01 s has built up. A max of 0 or less ends at once
        /// without touching the text.
        /// </summary>
        IEnumerator AddValue(Text field, int max)
        {
            float elapsedTime = 0;
            int count = 0;
            
            while (true)
            {
                // A skip ends the loop without clearing _inAction; Update checks the flags before
                // it, so it stops there anyway.
                if (_statisticCounted || _activated)
                {
                    break;
                }
                if (count >= max)
                {
                    _inAction = false;
                    break;
                }

                elapsedTime += Time.deltaTime;
                if (elapsedTime > 0.01)
                {
                    count++;
                    field.text = count.ToString();
                    elapsedTime = 0f;
                    Sound.PlayClipAt(AddSound, new Vector3());
                }

                yield return new WaitForEndOfFrame();
            }
        }

        /// <summary>
        /// Shows each whole second from 00:00:00 as HH:mm:ss, one per step after 0.02 s, and stops
        /// once the count reaches the total. For 3.5 s it shows 00:00:00 to 00:00:03 and stops at
        /// count 4.
        /// </summary>
        IEnumerator AddValue(Text field, TimeSpan max)
        {
            float elapsedTime = 0;
            int count = 0;
            double seconds = max.TotalSeconds;
            while (true)
            {
                if (_statisticCounted || _activated)
                {
                    break;
                }
                
                elapsedTime += Time.deltaTime;
                if (elapsedTime > 0.02)
                {
                    var time = new DateTime();
                    time = time.AddSeconds(count);
                    field.text = time.ToString("HH:mm:ss");
                    count++;
                    Sound.PlayClipAt(AddSound, new Vector3());
                    elapsedTime = 0f;
                }

                if (count >= seconds)
                {
                    _inAction = false;
                    break;
                }

                yield return new WaitForEndOfFrame();
            }
        }

        void OnMyButtonClick()
        {
            // The first press skips to the final values after a 1 s delay; a second press after
            // that leaves the screen, once.
            if (_statisticCounted)
            {
                if (_leaving) return;
                _leaving = true;
                ProCamera2DTransitionsFX.Instance.TransitionExit();
                Invoke("LoadNextLevel", 1.0f);
            }
            else
            {
                _activated = true;
                var sequence = DOTween.Sequence();
                sequence.SetDelay(1f);
                sequence.OnPlay(DisplayAll);
                sequence.OnComplete(() =>
                {
                    _statisticCounted = true;
                });
            }
        }

        /// <summary>
        /// Writes the final values directly; the time is formatted as a time of day, as in the
        /// count-up.
        /// </summary>
        void DisplayAll()
        {
            EnemyKills.text = StatisticInfo.EnemyKills.ToString();
            FlintKills.text = StatisticInfo.FlintKills.ToString();
            StageTime.text = new DateTime().Add(StatisticInfo.StageTime).ToString("HH:mm:ss");
            Rank.text = Statistic.GetRank();
            Rank.GetComponent<Animator>().SetTrigger("Active");
        }

        void InitUI()
        {
            // Selecting the button lets a keyboard or gamepad submit trigger it.
            Button mExitButton = ExitButton.GetComponent <Button>();
            mExitButton.onClick.AddListener(() =>
            {
                OnMyButtonClick();
            });

            mExitButton.Select();
        }

        void LoadNextLevel()
        {
            Sound.PlayClipAt(btnClickAudio, new Vector3(0, 0));
            string nextLevel;
            // level-2-cave is routed to level-3 by name; other levels use the index LoadingScreen
            // finds for the current level name.
            if (Statistic.CurrentLevel == "level-2-cave")
            {
                nextLevel = "level-3";
                LoadingScreen.Show(LoadingScreen.FindLevelByName(nextLevel));
            }
            else
            {
                var index = LoadingScreen.FindLevelByName(Statistic.CurrentLevel);
                // If that index is the last build scene or beyond, 1 is used instead; e.g. with 6
                // scenes in the build, 5 becomes 1.
                if (index >= (SceneManager.sceneCountInBuildSettings - 1))
                {
                    index = 1;
                }
                LoadingScreen.Show(index);
            }
            // Starts the camera enter transition after the loading screen is requested.
            ProCamera2DTransitionsFX.Instance.TransitionEnter();
        }

    }
}
