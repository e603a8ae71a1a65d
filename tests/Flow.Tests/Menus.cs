/*
 * Tests the menu scenes: splash video, intro clips with fading caption panels, the new-game and
 * continue buttons, the difficulty choice, level select and scroll arrows. Each test builds
 * components with Add, which sets their fields before Awake, then runs frames or simulated time.
 * It checks the active scene name or the list of loaded scenes that FlowTest records. Save data is
 * seeded through SaveDataRepository before the components run their first frame.
 */
using System.Linq;
using Levels;
using Levels.Actions;
using Manager;
using Statistic;
using Statistic.DataStorage;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

namespace Game.Tests.Flow
{
    public class Menus : FlowTest
    {
        /// <summary>
        /// The clip length in seconds sets when the controllers built on this player reach the end
        /// of their video.
        /// </summary>
        static VideoPlayer Video(string name, double length) => Add<VideoPlayer>(name, v => v.clip = new VideoClip(name, length));

        [Fact]
        public void C1_splash_loads_ui_start_at_the_end_of_the_video()
        {
            var splash = With<SplashController>(Video("Splash", 1.0));
            // vPlayer is assigned after Add, so after Awake, yet the splash still ends on time.
            splash.vPlayer = splash.GetComponent<VideoPlayer>();
            // Midway through the 1 s video the active scene already reads start with no load
            // recorded; ui_start is loaded once, by 1.2 s.
            EngineLoop.RunFor(0.6f);
            Assert.Equal("start", Scene);
            EngineLoop.RunFor(0.6f);
            Assert.Equal(new[] { "ui_start" }, Loads);
        }

        /// <summary>
        /// Builds a 3 s video, a 3 s sound and one caption panel: an Image with a Text and a Frame
        /// child, shown from 0.5 s and hidden from 1.5 s. The panel reaches PanelsToShow before
        /// Awake.
        /// </summary>
        ClipController Clip(bool canSkip, out GameObject caption, out AudioSource sound)
        {
            var player = Video("Intro", 3.0);
            sound = Add<AudioSource>("ClipSound", a => a.clip = new AudioClip("intro", 3f));
            caption = Add<Image>("Caption").gameObject;
            Add<Text>("Text", null, caption.transform);
            Add<Image>("Frame", null, caption.transform);
            var panel = new ClipPanel { panel = caption, showTimeInSeconds = 0.5, hideTimeInSeconds = 1.5 };
            // An out parameter cannot be captured by a lambda, so sound is copied to a local
            // first.
            var s = sound;
            return Add<ClipController>("Clip", c =>
            {
                c.vPlayer = player; c.clipSound = s; c.nextSceneName = "level-1"; c.CanSkip = canSkip;
                c.PanelsToShow.Add(panel);
            });
        }

        /// <summary>
        /// After one frame the caption is hidden and the sound is playing. At about 1 s the image
        /// and text are fully opaque. At about 2 s the image alpha is 0 and both the text and the
        /// frame are disabled.
        /// </summary>
        [Fact]
        public void C2_intro_clip_fades_captions_plays_its_sound_and_a_key_skips_once()
        {
            Clip(true, out var caption, out var sound);
            EngineLoop.Frame();
            Assert.False(caption.activeSelf);
            Assert.True(sound.isPlaying);
            EngineLoop.RunFor(1f);
            Assert.True(caption.activeSelf);
            Assert.Equal(1f, caption.GetComponent<Image>().color.a, 3);
            Assert.Equal(1f, caption.GetComponentInChildren<Text>().color.a, 3);
            EngineLoop.RunFor(1f);
            Assert.Equal(0f, caption.GetComponent<Image>().color.a, 3);
            Assert.False(caption.GetComponentInChildren<Text>(true).enabled);
            Assert.False(caption.transform.Find("Frame").GetComponent<Image>().enabled);
            // Space stays held for five frames, yet level-1 loads exactly once.
            Input.SetKey(KeyCode.Space, true);
            EngineLoop.Frames(5);
            Assert.Equal(new[] { "level-1" }, Loads);
        }

        [Fact]
        public void C2_a_key_does_not_skip_an_unskippable_clip_which_loads_once_at_its_end()
        {
            var clip = Clip(false, out _, out _);
            var bare = new GameObject("Bare");
            Add<Image>("Frame", null, bare.transform);
            // The extra panel has a Frame but no Text, and the clip still runs through it.
            clip.PanelsToShow.Add(new ClipPanel { panel = bare, showTimeInSeconds = 0.5, hideTimeInSeconds = 1.5 });
            Input.SetKey(KeyCode.Space, true);
            // Holding Space for 2 s loads nothing; the single load of level-1 arrives by 3.5 s,
            // after the 3 s clip.
            EngineLoop.RunFor(2f);
            Assert.Empty(Loads);
            EngineLoop.RunFor(1.5f);
            Assert.Equal(new[] { "level-1" }, Loads);
        }

        /// <summary>
        /// IsNew chooses new game or continue; the component's own Button is its CurrentButton.
        /// </summary>
        StartNew Start(bool isNew) => Add<StartNew>("Start", s => { s.IsNew = isNew; s.CurrentButton = With<Button>(s); });

        /// <summary>
        /// New game loads level-1 even when level-3 is saved. Continue loads the saved level-3, or
        /// level-1 when nothing is saved.
        /// </summary>
        [Theory]
        [InlineData(true, "level-3", "level-1")]
        [InlineData(false, "level-3", "level-3")]
        [InlineData(false, null, "level-1")]
        public void C3_new_game_shows_level_1_and_continue_the_saved_level(bool isNew, string saved, string expected)
        {
            if (saved != null) new SaveDataRepository().Save(new LevelInfo { Id = saved, Index = 5 });
            var start = Start(isNew);
            // One frame runs so the component has started before the click.
            EngineLoop.Frame();
            Click(start.CurrentButton);
            EngineLoop.Frames(2);
            Assert.Equal(new[] { expected }, Loads);
        }

        /// <summary>
        /// Clicking Hard switches the active scene to clip_1 and saves Hard while keeping the saved
        /// level-3 entry.
        /// </summary>
        [Fact]
        public void C4_difficulty_button_saves_the_choice_and_sets_the_amount_factor()
        {
            new SaveDataRepository().Save(new LevelInfo { Id = "level-3", Index = 5 });
            var button = With<Button>(Add<LevelDifficulty>("Hard", d => d.Level = DifficultyLevel.Hard));
            EngineLoop.Frame();
            Click(button);
            EngineLoop.Frame();
            Assert.Equal("clip_1", Scene);
            var info = new SaveDataRepository().GetAll();
            Assert.Equal(DifficultyLevel.Hard, info.Difficulty);
            Assert.Equal("level-3", info.Levels.Single().Id);
            // The test copies the current difficulty into Statistic itself before reading the
            // factor, 0.5 for Hard.
            global::Statistic.Statistic.Difficulty = LevelDifficulty.GetCurrent();
            Assert.Equal(0.5f, global::Statistic.Statistic.GetAmountFactor());
        }

        [Fact]
        public void C4_an_unknown_difficulty_has_no_amount_factor()
        {
            // A value with no matching difficulty makes GetAmountFactor throw ArgumentException.
            global::Statistic.Statistic.Difficulty = (DifficultyLevel)7;
            Assert.Throws<System.ArgumentException>(() => global::Statistic.Statistic.GetAmountFactor());
        }

        /// <summary>
        /// All buttons share one preview Image, where the selected level's sprite is shown.
        /// </summary>
        LevelButton LevelBtn(string level, Image place) => Add<LevelButton>(level, b =>
        {
            b.LevelName = level; b.CurrentButton = With<Button>(b); b.SourceImage = new Sprite();
            b.LockImage = new GameObject("Lock"); b.OverlayImage = new GameObject("Overlay"); b.PlaceToInsertImage = place.gameObject;
        });

        /// <summary>
        /// The saved level-2-cave and records entries unlock level-2-cave and level-1 but not
        /// level-3. level-2-cave is then selected and its sprite previewed.
        /// </summary>
        [Fact]
        public void C5_level_select_unlocks_saved_levels_and_opens_the_chosen_one_once()
        {
            new SaveDataRepository().Save(new LevelInfo { Id = "level-2-cave", Index = 4 });
            new SaveDataRepository().Save(new LevelInfo { Id = "records", Index = 7 });
            var events = Add<EventSystem>("EventSystem");
            var place = Add<Image>("Preview");
            var start = Add<LevelStart>("Go", s => s.CurrentButton = With<Button>(s));
            var buttons = new[] { "level-3", "level-2-cave", "level-1" }.Select(l => LevelBtn(l, place)).ToArray();
            Add<StatisticSetter>("Setter");
            EngineLoop.Frame();
            Assert.Equal(new[] { false, true, true }, buttons.Select(b => b.IsActive));
            Assert.Same(buttons[1].gameObject, events.currentSelectedGameObject);
            Assert.Same(buttons[1].SourceImage, place.sprite);
            // Clicking the locked level-3 shows its lock and hides Go; clicking level-2-cave hides
            // its lock.
            Click(buttons[0].CurrentButton);
            Assert.True(buttons[0].LockImage.activeSelf);
            Assert.False(start.gameObject.activeSelf);
            Click(buttons[1].CurrentButton);
            Assert.False(buttons[1].LockImage.activeSelf);
            // A double click on Go still loads level-2-cave only once.
            Click(start.CurrentButton);
            Click(start.CurrentButton);
            EngineLoop.Frames(3);
            Assert.Equal(new[] { "level-2-cave" }, Loads);
        }

        /// <summary>
        /// Each click moves the content one unit in y and zeroes z. BottomToTop takes 10 to 9 but
        /// stops 0.5 at 0; TopToBottom stops 366.5 at 367.
        /// </summary>
        [Theory]
        [InlineData(Scrollbar.Direction.BottomToTop, 0.5f, 0f)]
        [InlineData(Scrollbar.Direction.BottomToTop, 10f, 9f)]
        [InlineData(Scrollbar.Direction.TopToBottom, 366.5f, 367f)]
        public void C5_direction_button_scrolls_one_unit_within_its_range(Scrollbar.Direction dir, float y, float expected)
        {
            var content = Add<RectTransform>("Content");
            content.position = new Vector3(3, y, 2);
            var arrow = Add<DirectionButton>("Arrow", d => { d.Direction = dir; d.ContentWindow = content; With<Button>(d); });
            Click(arrow.GetComponent<Button>());
            Assert.Equal(new Vector3(3, expected, 0), content.position);
        }
    }
}
