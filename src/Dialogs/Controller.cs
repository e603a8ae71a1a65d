/*
 * Plays a scripted dialog built from the TweenAction components on DialogPhrases, in their
 * component order. Start freezes the camera through Transitions.Self and, after 2.5 s,
 * ActiveDialog turns each action into a paused DOTween Sequence and plays the first one. Most
 * steps call GoNext when they complete, which plays the next sequence. Phrases and sound steps
 * stop the chain until ShowNext, which DialogButton calls. Deactivate either plays a go-to-level
 * step, or kills every sequence, slides the UI away and shows the health bars. StartLevel then
 * unfreezes the camera and clears the static IsActive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Camera;
using Assets.Scripts.Dialogs.Resources;
using DG.Tweening;
using Dialogs.Resources.Actions;
using UnityEngine;
using UnityEngine.UI;
using Utils.LoadingScreen;

namespace Dialogs
{
    public class Controller : MonoBehaviour
    {
        /// <summary>
        /// Set once closing begins, so that steps built or played afterwards do nothing. StartLevel
        /// resets it.
        /// </summary>
        private bool _startedDeactivate;

        public GameObject DialogPhrases;

        public GameObject person1;
        public GameObject person2;
        public GameObject panel;
        public Text panelTxt;
        public RectTransform DialogRect;
        public AudioClip PrintingSound;
        public AudioSource PrintingASource;
        public AudioClip StartSound;
        public GameObject Healthbar;

        private PersonType _currentPerson;

        /// <summary>
        /// Static, so DialogButton can read it without a reference. It is true from Start until
        /// StartLevel finishes.
        /// </summary>
        public static bool IsActive = true;
        /// <summary>
        /// Anchored X positions for the panel: PanelOnRightDimension is used for Person1, and
        /// PanelOnLeftDimension for everyone else.
        /// </summary>
        public int PanelOnLeftDimension = -80;
        public int PanelOnRightDimension = 30;
        /// <summary>
        /// _phrases and _sequences run in parallel: index i in each refers to the same step, and
        /// _currentSequenceIdx walks both.
        /// </summary>
        private TweenAction[] _phrases;

        private bool _panelHide;
        private bool _first;

        private int _currentSequenceIdx;
        private bool _isLast;
        private bool _loaded;

        /// <summary>
        /// The id stamped on go-to-level sequences. When one exists, Deactivate plays it instead of
        /// closing normally.
        /// </summary>
        private const string GOTO_ID = "goto";
        private List<Sequence> _sequences = new List<Sequence>();
        private float animationDuration = 0.25f;

        public bool Loaded
        {
            get { return _loaded; }
        }

        private void OnEnable()
        {
            _phrases = DialogPhrases.GetComponents<TweenAction>();
        }

        private void Start()
        {
            _first = true;
            Assets.Scripts.Camera.Transitions.Self.DialogController = this;
            IsActive = true;
            // This empty, auto-killed sequence acts only as a timer. It freezes the camera and
            // calls ActiveDialog after the 2.5 s delay.
            DOTween.Sequence()
                .SetAutoKill()
                .OnPlay(Assets.Scripts.Camera.Transitions.Self.Freeze)
                .SetDelay(2.5f)
                .OnComplete(ActiveDialog);
        }

        private void ActiveDialog()
        {
            // Building is skipped if the dialog was closed during the initial delay.
            if (!IsActive || _startedDeactivate)
            {
                return;
            }
            DialogRect.DOAnchorPosX(0, 0);
            foreach (var tweenAction in _phrases)
            {
                var seq = Create(tweenAction);
                _sequences.Add(seq);
            }


            _loaded = true;
            _currentSequenceIdx = 0;
            // Only the first step is played here. Every sequence was created paused, and the later
            // ones are started by GoNext or ShowNext.
            _sequences[_currentSequenceIdx].Play();
        }

        internal void Deactivate()
        {
            // Does nothing until ActiveDialog has built the steps, and does nothing again after a
            // finished close, because _loaded is cleared at the end.
            if (!_loaded)
            {
                return;
            }
            _startedDeactivate = true;
            // The reference comparison matches because the id was assigned from this same
            // constant. More than one go-to-level step would make SingleOrDefault throw.
            var gotoSequence = _sequences.SingleOrDefault(c => ReferenceEquals(c.id, GOTO_ID));
            if (gotoSequence != null)
            {
                // A go-to-level step shows the loading screen and ends the method early. The
                // slide-out, health bars and StartLevel are skipped, and all sequences are killed
                // once that step completes.
                gotoSequence.Play().OnComplete(() =>
                {
                    _sequences.ForEach(c =>
                    {
                        c.Pause();
                        c.Kill();
                    });
                });
                return;
            }
            else
            {
                _sequences.ForEach(c =>
                {
                    c.Pause();
                    c.Kill();
                });
            }
            // The panel rises to Y 550 and DialogRect then moves to X -100. At the same time the
            // portraits leave the screen at -650 and 650.
            panel.GetComponent<RectTransform>().DOAnchorPosY(550, animationDuration).OnComplete(() =>
            {
                DialogRect.DOAnchorPosX(-100, animationDuration);
            });
            person1.GetComponent<RectTransform>().DOAnchorPosX(-650, 0.2f);
            person2.GetComponent<RectTransform>().DOAnchorPosX(650, 0.2f);
            ActiveHealthBars();
            // StartLevel runs 0.5 s later, after these 0.2 to 0.25 s slides have finished.
            DOTween.Sequence().SetAutoKill().SetDelay(0.5f).OnComplete(StartLevel);
            _loaded = false;
        }

        private void StartLevel()
        {
            // When a start sound is set, the camera stays frozen for another 2.5 s. The clip plays
            // when that timer starts, and the camera unfreezes when it ends.
            if (StartSound)
            {
                DOTween.Sequence().SetDelay(2.5f).OnPlay(() =>
                {
                    Utils.Sound.PlayClipAt(StartSound, transform.position);
                }).OnComplete(() =>
                {
                    IsActive = false;
                    Assets.Scripts.Camera.Transitions.Self.UnFreeze();
                    _startedDeactivate = false;
                });
            }
            else
            {
                IsActive = false;
                Assets.Scripts.Camera.Transitions.Self.UnFreeze();
                _startedDeactivate = false;
            }
        }

        internal bool ShowNext()
        {
            // Go-to-level steps are not counted. Example: 5 sequences, one of them a goto, give
            // countReal 4. At index 3, 4 <= 4 is true, so the dialog closes and false is returned.
            var countReal = _sequences.Count(c => !(c.id == GOTO_ID));
            Debug.Log("current sequence = " + _currentSequenceIdx + "countReal = " + countReal + "countAll = " +
                      _sequences.Count);
            if (countReal <= _currentSequenceIdx + 1)
            {
                Deactivate();
                return false;
            }
            try
            {
                // Killing a phrase runs its OnKill, which stops the text typing and the printing
                // sound. Any exception raised here is ignored and advancing continues.
                if (_phrases[_currentSequenceIdx] is Phrase)
                {
                    _sequences[_currentSequenceIdx].Pause();
                    _sequences[_currentSequenceIdx].Kill();
                }
            }
            catch
            {
            }

            GoNext();
            // Tells the button whether to stay visible: it needs at least two phrase steps after
            // the new index.
            var withText = HasTextOnNext(_currentSequenceIdx);
            if (!withText)
            {
                return false;
            }
            return true;
        }

        private bool HasTextOnNext(int currentSequenceIdx)
        {
            int hasText = 0;
            for (int i = currentSequenceIdx + 1; i < _sequences.Count; i++)
            {
                // Example: from index 2, with phrases at 3 and 5, the count is 2 and the result is
                // true. With only index 3 left, the result is false.
                if (ReferenceEquals(_sequences[i].id, "phrase"))
                {
                    hasText++;
                }
            }

            if (hasText >= 2)
            {
                return true;
            }

            return false;
        }

        internal bool HasNext()
        {
            // True while the index still falls inside the action list. Before any advance, this is
            // true for any non-empty list.
            return _phrases != null && _phrases.Length > _currentSequenceIdx;
        }

        private void ActiveHealthBars()
        {
            // An assigned Healthbar wins. Otherwise every object tagged "healthbar" plays its
            // DOTweenAnimation.
            if (Healthbar)
            {
                Healthbar.GetComponent<DOTweenAnimation>().DOPlay();
            }
            else
            {
                var healthbars = GameObject.FindGameObjectsWithTag("healthbar");

                foreach (var healthbar in healthbars)
                {
                    healthbar.GetComponent<DOTweenAnimation>().DOPlay();
                }
            }
         }
        #region creation
        private Sequence Create(TweenAction tweenAction)
        {
            return CreateSequenceByTweenAction(tweenAction);
        }

        private Sequence CreateSequenceByTweenAction(TweenAction tweenAction)
        {
            if (tweenAction is Phrase)
            {
                return CreatePhraseSequence((Phrase) tweenAction);
            }
            else if (tweenAction is HidePanels)
            {
                // The outer sequence is empty and only starts the panel tween. That tween moves
                // the panel to anchored Y 450, then advances and places the panel at world Y -450.
                var hideSequence = DOTween.Sequence()
                    .SetAutoKill().Pause();
                var tweener = panel.GetComponent<RectTransform>().DOAnchorPosY(450, animationDuration).Pause().SetAutoKill()
                    .OnComplete(() =>
                    {
                        GoNext();
                        panel.GetComponent<RectTransform>().position =
                            new Vector2(panel.GetComponent<RectTransform>().position.x, -450f);
                    });
                hideSequence.OnPlay(() =>
                {
                    tweener.Play();
                });
                return hideSequence;
            }
            else if (tweenAction is SetFocusAction)
            {
                return CreateFocusSequence((SetFocusAction) tweenAction);
            }
            else if (tweenAction is UnfocusAction)
            {
                return CreateFocusSequence((UnfocusAction) tweenAction);
            }
            else if (tweenAction is SetImageAction)
            {
                return CreateSetImageSequence((SetImageAction) tweenAction);
            }
            else if (tweenAction is ShowPanelAction)
            {
                return CreateShowPanelSequence((ShowPanelAction) tweenAction);
            }
            else if (tweenAction is GoToLevelAction)
            {
                return CreateGoToLevelAction((GoToLevelAction)tweenAction);
            }
            else if (tweenAction is PlaySoundAction)
            {
                return CreatePlaySoundAction((PlaySoundAction)tweenAction);
            }
            else
            {
                // An unhandled TweenAction subclass makes ActiveDialog throw while it is building
                // the steps.
                throw new NotImplementedException("DotAction not implemented");
            }
        }

        private Sequence CreatePlaySoundAction(PlaySoundAction tweenAction)
        {
            if (!IsActive || _startedDeactivate)
            {
                return null;
            }
            // Plays the clip one second into the step, at this object's position. There is no
            // GoNext call, so the chain waits here for ShowNext.
            var seq = DOTween.Sequence().SetAutoKill().Pause()
                .SetDelay(1).OnPlay(() =>
                {
                }).OnComplete(() =>
                {
                    Utils.Sound.PlayClipAt(tweenAction.AudioClip, this.transform.position);
                });
            seq.id = "playSound";
            return seq;
        }

        private Sequence CreateGoToLevelAction(GoToLevelAction tweenAction)
        {
            if (!IsActive)
            {
                return null;
            }
            // Resolves the level name to an index through LoadingScreen and shows that level as
            // soon as the step plays.
            var seq = DOTween.Sequence().SetAutoKill().Pause()
                .OnPlay(() =>
                {
                    int id = LoadingScreen.FindLevelByName(tweenAction.LevelId);
                    LoadingScreen.Show(id);
                });
            seq.id = GOTO_ID;
            return seq;
        }

        private Sequence CreateShowPanelSequence(ShowPanelAction tweenAction)
        {
            if (!IsActive || _startedDeactivate)
            {
                return null;
            }
            // With the defaults, Person1 places the panel at X 30 and anyone else at X -80.
            var dimension = (tweenAction.Person == PersonType.Person1) ? PanelOnRightDimension : PanelOnLeftDimension;
            var tween =
                panel.GetComponent<RectTransform>()
                    .DOAnchorPos(
                        new Vector2(dimension, 80), tweenAction.DelayText).SetAutoKill().Pause();
            // The outer sequence lasts DelayText + 0.2 s (1.2 s for the default of 1), which is
            // longer than the DelayText-long move it starts, and GoNext runs when it completes.
            return DOTween.Sequence().SetAutoKill().Pause()
                .SetDelay((tweenAction.DelayText + 0.2f))
                .OnPlay(() =>
                {
                    // Checked again at play time, because closing may have started after the step
                    // was built.
                    if (!IsActive || _startedDeactivate)
                    {
                        return;
                    }
                    panelTxt.text = string.Empty;
                    // X is set to the target right away, so the tween visibly moves only Y, up to
                    // 80.
                    panel.GetComponent<RectTransform>().anchoredPosition = new Vector2(dimension,
                        panel.GetComponent<RectTransform>().anchoredPosition.y);
                    tween.Play();
                }).OnComplete(GoNext).OnKill(() =>
                {
                    tween.Kill();
                });
        }

        private Sequence CreatePhraseSequence(Phrase tweenAction)
        {
            // Phrases have no GoNext; they wait for ShowNext.
            return tweenAction.Create(panelTxt, PrintingASource);
        }

        private Sequence CreateFocusSequence(SetFocusAction actionFocus)
        {
            // Focus steps advance on their own once their slide completes.
            return actionFocus.Create(person1, person2, DialogRect).OnComplete(GoNext);
        }

        private Sequence CreateFocusSequence(UnfocusAction actionFocus)
        {
            return actionFocus.Create(person1, person2, DialogRect).SetAutoKill().OnComplete(GoNext);
        }

        private Sequence CreateSetImageSequence(SetImageAction action)
        {
            return DOTween.Sequence().SetAutoKill().Pause()
                .OnPlay(() =>
                {
                    // The sprite swap is instant, and GoNext is called inside OnPlay, so the next
                    // step starts immediately.
                    var obj = (action.Person == PersonType.Person1) ? person1 : person2;
                    obj.GetComponent<Image>().sprite = action.Image;
                    GoNext();
                });
        }
        #endregion
        private void GoNext()
        {
            // The index can move past the end; a sequence is played only if one exists at the new
            // index.
            _currentSequenceIdx++;
            if (_sequences.Count > _currentSequenceIdx)
            {
                _sequences[_currentSequenceIdx].Play();
            }
        }
    }
}
