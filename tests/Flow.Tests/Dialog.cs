/*
 * Runs a dialog end to end. Build assembles the dialog hierarchy with its action components in
 * play order, Level hosts it inside a level, and the tests drive it with key presses, button
 * clicks and EngineLoop time. They check positions, texts, sounds and the level that follows.
 */
using System;
using Assets.Scripts.Dialogs.Resources;
using DG.Tweening;
using Dialogs;
using Talk = Dialogs.Controller;
using Dialogs.Resources.Actions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Flow
{
    public class Dialog : FlowTest
    {
        Talk _dialog;
        DialogButton _buttons;
        readonly Sprite _face = new Sprite();
        readonly AudioClip _voice = new AudioClip("voice", 1f), _start = new AudioClip("start", 1f);

        /// <summary>
        /// Makes a named object with any extra components, parents it (to nothing when parent is
        /// null) and adds a RectTransform.
        /// </summary>
        static RectTransform Rect(string name, Transform parent, params Type[] more)
        {
            var go = new GameObject(name, more);
            go.transform.SetParent(parent);
            return go.AddComponent<RectTransform>();
        }

        // The dialog as a level scene holds it: the panel, two portraits, the buttons and the actions in play order.
        void Build(params Action<GameObject>[] actions)
        {
            var root = new GameObject("Dialog");
            // The root stays inactive while fields are filled in, so the Awake and OnEnable of the
            // Talk component run only at the final SetActive(true), with every reference already
            // set.
            root.SetActive(false);
            var phrases = new GameObject("Phrases");
            phrases.transform.SetParent(root.transform);
            // Each action adds its component to Phrases, so the order of the arguments is the
            // order of the components there.
            foreach (var a in actions) a(phrases);
            _dialog = root.AddComponent<Talk>();
            _dialog.DialogPhrases = phrases;
            _dialog.DialogRect = Rect("Rect", root.transform);
            _dialog.DialogRect.anchoredPosition = new Vector2(-100, 0);
            _dialog.person1 = Rect("Person1", root.transform, typeof(Image)).gameObject;
            _dialog.person2 = Rect("Person2", root.transform, typeof(Image)).gameObject;
            _dialog.panel = Rect("Panel", root.transform).gameObject;
            _dialog.panelTxt = _dialog.panel.AddComponent<Text>();
            _dialog.PrintingASource = root.AddComponent<AudioSource>();
            _dialog.StartSound = _start;
            // The health bar has no parent, starts at y 100 and carries a 0.3 s move tween that
            // does not play automatically.
            var bar = Rect("Healthbar", null, typeof(DOTweenAnimation));
            bar.anchoredPosition = new Vector2(0, 100);
            var move = bar.GetComponent<DOTweenAnimation>();
            move.animationType = DOTweenAnimation.AnimationType.Move; move.autoPlay = false; move.duration = 0.3f;
            _dialog.Healthbar = bar.gameObject;
            _buttons = Rect("Buttons", root.transform, typeof(DialogButton)).GetComponent<DialogButton>();
            _buttons.NextButton = new GameObject("Next", typeof(Button)).GetComponent<Button>();
            _buttons.NextButton.transform.SetParent(root.transform);
            _buttons.CloseDialogButton = new GameObject("Close", typeof(Button)).GetComponent<Button>();
            root.SetActive(true);
        }

        /// <summary>
        /// Returns a builder that adds a T to the given object and then applies set, if one is
        /// given.
        /// </summary>
        static Action<GameObject> Do<T>(Action<T> set = null) where T : TweenAction => g => { var a = g.AddComponent<T>(); set?.Invoke(a); };

        [Fact]
        public void C16_dialog_runs_its_actions_and_then_starts_the_level()
        {
            var s = Level(() => Build(
                Do<ShowPanelAction>(a => { a.Person = PersonType.Person1; a.DelayText = 0.3f; }),
                Do<SetImageAction>(a => { a.Person = PersonType.Person2; a.Image = _face; }),
                Do<SetFocusAction>(a => a.Person = PersonType.Person1),
                Do<Phrase>(a => { a.Text = "Hi"; a.DelayText = 0.3f; }),
                Do<UnfocusAction>(a => a.Person = PersonType.Person1),
                Do<PlaySoundAction>(a => a.AudioClip = _voice),
                Do<HidePanels>()));
            Assert.True(_buttons.NextButton.gameObject.activeSelf);
            Assert.Equal(0f, HeroX(s));
            // An Escape pressed before loading does not end the dialog, and the actions still play
            // out below.
            Press(KeyCode.Escape);
            EngineLoop.RunFor(3f);
            Assert.True(_dialog.Loaded);
            // After 3 s the dialog box has slid from x -100 to 0, the panel sits at (30, 80), the
            // second portrait shows the face and the focused first portrait sits at x -95.
            Assert.Equal(0f, _dialog.DialogRect.anchoredPosition.x);
            Assert.Equal(new Vector2(30, 80), _dialog.panel.GetComponent<RectTransform>().anchoredPosition);
            Assert.Same(_face, _dialog.person2.GetComponent<Image>().sprite);
            Assert.Equal(-95f, _dialog.person1.GetComponent<RectTransform>().anchoredPosition.x);
            // Space hides the Next button; 1.5 s later the unfocused portrait is at x -190, the
            // phrase text is shown and the voice clip plays.
            Press(KeyCode.Space);
            Assert.False(_buttons.NextButton.gameObject.activeSelf);
            EngineLoop.RunFor(1.5f);
            Assert.Equal(-190f, _dialog.person1.GetComponent<RectTransform>().anchoredPosition.x);
            Assert.Equal("Hi", _dialog.panelTxt.text);
            Assert.NotNull(GameObject.Find("TempAudio voice"));
            Click(_buttons.NextButton);
            EngineLoop.RunFor(0.5f);
            // Next leads on to HidePanels, which drops the panel to y -450 while the dialog stays
            // active.
            Assert.Equal(-450f, _dialog.panel.transform.position.y);
            Assert.True(Talk.IsActive);
            Press(KeyCode.Space);
            EngineLoop.RunFor(1f);
            // The second Space brings the health bar down to (0, 0), moves portrait 2 out to x 650
            // and plays the start sound; 2.1 s later the dialog has closed and the hero has moved.
            Assert.Equal(new Vector2(0, 0), _dialog.Healthbar.GetComponent<RectTransform>().anchoredPosition);
            Assert.Equal(650f, _dialog.person2.GetComponent<RectTransform>().anchoredPosition.x);
            Assert.NotNull(GameObject.Find("TempAudio start"));
            Assert.True(Talk.IsActive);
            EngineLoop.RunFor(2.1f);
            Assert.False(Talk.IsActive);
            Assert.True(HeroX(s) > 1f);
        }

        [Fact]
        public void C16_closing_a_dialog_with_a_level_jump_loads_that_level()
        {
            Level(() => Build(Do<Phrase>(a => a.Text = "Bye"), Do<GoToLevelAction>(a => a.LevelId = "level-3")));
            EngineLoop.RunFor(3f);
            // An Escape after loading closes the dialog, and the id from GoToLevelAction then
            // follows level-1 in Loads.
            Press(KeyCode.Escape);
            EngineLoop.Frames(2);
            Assert.Equal(new[] { "level-1", "level-3" }, Loads);
        }
    }
}
