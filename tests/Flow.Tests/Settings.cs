/*
 * Tests the settings menu, the settings initializer run at scene start, the pad and keyboard
 * layout screens, and the default key bindings. Menu builds PlayerSettings with two volume sliders
 * reaching down to -80 and switches for resolution, fullscreen, language and graphics. It also
 * adds a back button and an effects audio source, all tied to the test's own AudioMixer. Each
 * choice is checked in three places: Screen and QualitySettings, PlayerPrefs keys, and the mixer's
 * exposed floats read through Mixer. PlayerPrefs values are written before the components are
 * added, so their start-up code sees them.
 */
using System.Collections.Generic;
using Controller;
using I2.Loc;
using InControl;
using UI.Switch;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Flow
{
    public class Settings : FlowTest
    {
        /// <summary>
        /// One mixer per test instance, shared by the menu and any SettingsInitializer so both read
        /// and write the same values.
        /// </summary>
        readonly AudioMixer _mixer = new AudioMixer();

        /// <summary>
        /// The success flag of GetFloat is ignored; only the out value is returned.
        /// </summary>
        static float Mixer(AudioMixer m, string name) { m.GetFloat(name, out var v); return v; }

        /// <summary>
        /// Each item's value is its key upper-cased, so "low" is labelled "LOW". The switch's Text
        /// sits on its own object.
        /// </summary>
        static SwitchController Switch(string name, params string[] keys) => Add<SwitchController>(name, s =>
        {
            s.Label = With<Text>(s); s.Next = Add<Button>(name + "Next"); s.Previous = Add<Button>(name + "Prev");
            foreach (var k in keys) s.Items.Add(new DictionaryItem { Key = k, Value = k.ToUpper() });
        });

        PlayerSettings Menu() => Add<PlayerSettings>("Settings", p =>
        {
            p.AudioMixer = _mixer;
            p.Music = Add<Slider>("Music", s => s.minValue = -80); p.Effects = Add<Slider>("Effects", s => s.minValue = -80);
            p.Resolution = Switch("Resolution"); p.Fullscreen = Switch("Fullscreen", "on", "off");
            p.Language = Switch("Language", "en", "ru"); p.Graphics = Switch("Graphics", "low", "medium", "high");
            p.GoBack = Add<Button>("Back");
            // This source's group is named Effects; after the effects slider moves it is expected
            // to be unmuted and playing.
            Add<AudioSource>("Sfx", a => { a.clip = new AudioClip("beep", 0.5f); a.outputAudioMixerGroup = new AudioMixerGroup("Effects"); });
        });

        /// <summary>
        /// The screen starts at 1920x1080 windowed. The menu fills five resolutions, 1920x1080 down
        /// to 1024x768, turns fullscreen on and sets quality level 2.
        /// </summary>
        [Fact]
        public void C6_settings_menu_saves_and_applies_each_choice()
        {
            Screen.SetResolution(1920, 1080, true);
            Screen.fullScreen = false;
            var m = Menu();
            EngineLoop.Frame();
            Assert.Equal(new[] { "1920x1080", "1600x900", "1366x768", "1280x720", "1024x768" }, m.Resolution.Items.ConvertAll(i => i.Key));
            Assert.True(Screen.fullScreen);
            Assert.Equal(2, QualitySettings.GetQualityLevel());
            // One step on each switch: resolution to 1600x900, fullscreen to off, graphics from
            // high back to medium (quality 2 to 1), language from en to ru.
            Click(m.Resolution.Next); Click(m.Fullscreen.Next); Click(m.Graphics.Previous); Click(m.Language.Next);
            Assert.Equal((1600, 900, false), (Screen.width, Screen.height, Screen.fullScreen));
            Assert.Equal(1, QualitySettings.GetQualityLevel());
            Assert.Equal(("1600x900", "off", "medium", "ru"), (PlayerPrefs.GetString("KeyResolution"), PlayerPrefs.GetString("KeyFullscreen"),
                PlayerPrefs.GetString("KeyGraphics"), PlayerPrefs.GetString("KeyLanguage")));
            // Music is changed, a second passes, then effects is changed; both values land in
            // PlayerPrefs and in the mixer.
            m.Music.value = -20;
            EngineLoop.RunFor(1f);
            m.Effects.value = -10;
            Assert.Equal((-20f, -10f), (PlayerPrefs.GetFloat("MusicVolume"), PlayerPrefs.GetFloat("EffectsVolume")));
            Assert.Equal((-20f, -10f), (Mixer(_mixer, "musicVolume"), Mixer(_mixer, "effectsVolume")));
            var sample = Object.FindObjectOfType<AudioSource>();
            Assert.False(sample.mute);
            // A further 1.1 s is waited before the effects sample is found playing.
            EngineLoop.RunFor(1.1f);
            Assert.True(sample.isPlaying);
            // The ui_start builder is registered only now, so Back loads a scene whose initializer
            // applies the saved ru, seen as Russian.
            OnLoad("ui_start", () => Add<SettingsInitializer>("Init", s => s.AudioMixer = _mixer));
            Click(m.GoBack);
            EngineLoop.Frame();
            Assert.Equal(("ui_start", "Russian"), (Scene, LocalizationManager.CurrentLanguage));
        }

        /// <summary>
        /// A saved 800x600 is not among the offered items, so the label falls back to the first
        /// one, 1920x1080. The saved low gives quality 0, and -30 music fills both the slider and
        /// the mixer.
        /// </summary>
        [Fact]
        public void C6_saved_settings_fill_the_menu_and_a_too_small_resolution_is_not_offered()
        {
            PlayerPrefs.SetString("KeyResolution", "800x600");
            PlayerPrefs.SetString("KeyGraphics", "low");
            PlayerPrefs.SetFloat("MusicVolume", -30);
            var m = Menu();
            EngineLoop.Frame();
            Assert.Equal("1920x1080", m.Resolution.Label.text);
            Assert.Equal("LOW", m.Graphics.Label.text);
            Assert.Equal(0, QualitySettings.GetQualityLevel());
            Assert.Equal(-30f, m.Music.value);
            Assert.Equal(-30f, Mixer(_mixer, "musicVolume"));
        }

        /// <summary>
        /// With nothing saved the initializer keeps English and sets both volumes to 0; with ru and
        /// -15 saved it switches to Russian and sets -15.
        /// </summary>
        [Theory]
        [InlineData(null, "English", 0f)]
        [InlineData("ru", "Russian", -15f)]
        public void C7_scene_start_applies_the_saved_language_and_volumes(string code, string language, float volume)
        {
            if (code != null) { PlayerPrefs.SetString("KeyLanguage", code); PlayerPrefs.SetFloat("MusicVolume", volume); PlayerPrefs.SetFloat("EffectsVolume", volume); }
            // The mixer is preset to 5, so the later read shows that the initializer wrote the
            // value.
            _mixer.SetFloat("musicVolume", 5); _mixer.SetFloat("effectsVolume", 5);
            Add<SettingsInitializer>("Init", s => s.AudioMixer = _mixer);
            // The language is already applied when Add returns; the volumes are checked only after
            // a frame.
            Assert.Equal(language, LocalizationManager.CurrentLanguage);
            EngineLoop.Frame();
            Assert.Equal((volume, volume), (Mixer(_mixer, "musicVolume"), Mixer(_mixer, "effectsVolume")));
        }

        /// <summary>
        /// The toggles' objects are handed to set inside the builder, so the settings component has
        /// them before its Awake; the toggles are returned for the test.
        /// </summary>
        static (Toggle, Toggle) Toggles(System.Action<GameObject, GameObject> set)
        {
            var b1 = Add<Toggle>("Layout1"); var b2 = Add<Toggle>("Layout2");
            set(b1.gameObject, b2.gameObject);
            return (b1, b2);
        }

        /// <summary>
        /// Saved layout 2 selects the second toggle. Turning the first on saves 1; turning the
        /// second on and then off leaves 2.
        /// </summary>
        [Fact]
        public void C8_pad_layout_toggles_save_the_choice_and_action4_leaves_once()
        {
            PlayerPrefs.SetInt(DefaultActions.INPUT_BINDING_TYPE, 2);
            var events = Add<EventSystem>("EventSystem");
            Toggle b1 = null, b2 = null;
            Add<SaveJoystickSettings>("Pad", s => (b1, b2) = Toggles((x, y) => { s.Button1 = x; s.Button2 = y; }));
            EngineLoop.Frame();
            Assert.Same(b2.gameObject, events.currentSelectedGameObject);
            b1.isOn = true;
            Assert.Equal(1, PlayerPrefs.GetInt(DefaultActions.INPUT_BINDING_TYPE));
            b2.isOn = true; b2.isOn = false;
            Assert.Equal(2, PlayerPrefs.GetInt(DefaultActions.INPUT_BINDING_TYPE));
            // Action4 held for three frames loads start once.
            InputManager.ActiveDevice.SetControl(InputControlType.Action4, 1);
            EngineLoop.Frames(3);
            Assert.Equal(new[] { "start" }, Loads);
        }

        /// <summary>
        /// With nothing saved the first toggle is selected. The choice is stored under
        /// KeyboardType, and Action4 returns to ui_start instead.
        /// </summary>
        [Fact]
        public void C8_keyboard_layout_toggles_save_the_choice_and_action4_leaves_once()
        {
            var events = Add<EventSystem>("EventSystem");
            Toggle b1 = null, b2 = null;
            Add<SaveKeyboardSettings>("Keys", s => (b1, b2) = Toggles((x, y) => { s.Button1 = x; s.Button2 = y; }));
            EngineLoop.Frame();
            Assert.Same(b1.gameObject, events.currentSelectedGameObject);
            b2.isOn = true; b1.isOn = false;
            Assert.Equal(2, PlayerPrefs.GetInt("KeyboardType"));
            InputManager.ActiveDevice.SetControl(InputControlType.Action4, 1);
            EngineLoop.Frames(3);
            Assert.Equal(new[] { "ui_start" }, Loads);
        }

        /// <summary>
        /// Layout 1 sends the left trigger to Grenade and layout 2 sends it to Shoot.
        /// </summary>
        [Theory]
        [InlineData(1, true, false)]
        [InlineData(2, false, true)]
        public void C9_key_bindings_follow_the_saved_pad_layout(int layout, bool triggerThrows, bool triggerShoots)
        {
            PlayerPrefs.SetInt(DefaultActions.INPUT_BINDING_TYPE, layout);
            // Actions are built after the layout is stored, so they pick it up.
            var a = new DefaultActions().GetActions();
            InputManager.ActiveDevice.SetControl(InputControlType.LeftTrigger, 1);
            Input.SetKey(KeyCode.D, true);
            Input.SetKey(KeyCode.Space, true);
            Input.SetKey(KeyCode.P, true);
            EngineLoop.Frame();
            Assert.Equal((triggerThrows, triggerShoots), (a.Grenade.IsPressed, a.Shoot.IsPressed));
            Assert.Equal(1f, a.Horizontal.Value);
            // Space alone presses both Jump and DialogOk; D gives Horizontal 1.
            Assert.True(a.Jump.WasPressed && a.DialogOk.WasPressed);
            Assert.False(a.GodMode.IsPressed);
            // P alone leaves GodMode up; with LeftShift and LeftControl also held it is pressed.
            Input.SetKey(KeyCode.LeftShift, true);
            Input.SetKey(KeyCode.LeftControl, true);
            EngineLoop.Frame();
            Assert.True(a.GodMode.IsPressed);
        }
    }
}
