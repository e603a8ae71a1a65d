/*
 * Two tests of screen overlays. In the first, entering a wave with two WaveBound points flashes a
 * DangerEffect image with its alarm, and a HintDisplay fades its CanvasGroup in on entry and out
 * on leaving. The hint shows once per life until Reset. In the second, PauseIdScript follows
 * Transitions.Self.PauseToggle: it swaps panels, focuses the first button and plays its sound.
 * Starting a level through GameManager hides the panel without that sound.
 */
using Assets.Scripts.Camera;
using Assets.Scripts.Effects;
using Assets.Scripts.Enemy;
using Enemy;
using Things.Effects;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Things
{
    public class T19Screen : ThingsTest
    {
        [Fact]
        public void T19_wave_flashes_danger_and_a_hint_fades_in_once_per_life_and_out_on_leaving()
        {
            var hero = Hero(-10, 0);
            var danger = Make("Danger", typeof(Image)).AddComponent<DangerEffect>();
            danger.Image = danger.GetComponent<Image>();
            danger.Image.enabled = false;
            danger.Alpha = 0.2f;
            danger.Duration = 0.25f;
            danger.SoundEffect = Clip("alarm");
            var wave = Thing<RespawnPointsActivator>(-5, 0, 2);
            // Each bound point carries a WaveBound alongside the ActivatingObject that the wave
            // takes.
            ActivatingObject Bound() => Make("bound", typeof(WaveBound), typeof(ActivatingObject)).GetComponent<ActivatingObject>();
            wave.BindedPoints = new[] { Bound(), Bound() };
            var hint = Thing<HintDisplay>(5, 0, 2);
            hint.Hint = Make("Hint", typeof(CanvasGroup));
            hint.Hint.SetActive(false);
            var group = hint.Hint.GetComponent<CanvasGroup>();
            EngineLoop.Frame();

            MoveTo(hero, -5, 0);
            EngineLoop.RunFor(0.15f);
            Assert.True(danger.Image.enabled);
            // Mid-flash the alpha lies between 0.21 and 0.99, off both the 0.2 it was given and
            // full.
            Assert.InRange(danger.Image.color.a, 0.21f, 0.99f);
            Assert.Equal(1, Playing(danger.SoundEffect));
            EngineLoop.RunFor(1f);
            Assert.False(danger.Image.enabled);
            Assert.Equal(1, danger.Image.color.a, 3);

            MoveTo(hero, 5, 0);
            EngineLoop.RunFor(0.2f);
            Assert.True(hint.Hint.activeSelf);
            // 0.2 s in, the fade is partway; by 0.5 s it is complete.
            Assert.InRange(group.alpha, 0.3f, 0.9f);
            EngineLoop.RunFor(0.3f);
            Assert.Equal(1, group.alpha);
            MoveTo(hero, 10, 0);
            EngineLoop.RunFor(0.3f);
            // Leaving fades the alpha down, and the hint object is switched off once the fade
            // ends.
            Assert.True(hint.Hint.activeSelf && group.alpha < 0.3f);
            EngineLoop.RunFor(0.2f);
            Assert.False(hint.Hint.activeSelf);
            MoveTo(hero, 5, 0);
            EngineLoop.Frame();
            // A second entry in the same life shows nothing.
            Assert.False(hint.Hint.activeSelf);

            // Reset re-arms the hint; the hero leaves and re-enters so that the entry counts.
            hint.Reset();
            MoveTo(hero, 10, 0);
            EngineLoop.RunFor(0.5f);
            MoveTo(hero, 5, 0);
            EngineLoop.RunFor(1f);
            Assert.True(hint.Hint.activeSelf);
            Assert.Equal(1, group.alpha);
        }

        [Fact]
        public void T19_pause_shows_its_panel_with_focus_and_sound_and_level_start_hides_it_silently()
        {
            // An EventSystem must exist for EventSystem.current to record the focused button.
            Make("Events", typeof(EventSystem));
            var panel = Make("Pause").AddComponent<PauseIdScript>();
            panel.pauseAudio = Clip("pause");
            panel.Inner = Make("Inner");
            panel.ShowPanOnStart = Make("Show");
            panel.HidePanOnStart = Make("Hide");
            panel.FirstButton = Make("Resume").AddComponent<Button>();
            EngineLoop.Frame();

            Transitions.Self.PauseToggle();
            Assert.Equal(0, Time.timeScale);
            Assert.True(panel.Inner.activeSelf && panel.ShowPanOnStart.activeSelf && !panel.HidePanOnStart.activeSelf);
            Assert.Same(panel.FirstButton.gameObject, EventSystem.current.currentSelectedGameObject);
            Assert.Equal(1, Playing(panel.pauseAudio));
            EngineLoop.RunFor(1.1f);

            Transitions.Self.PauseToggle();
            Assert.Equal(1, Time.timeScale);
            Assert.True(!panel.Inner.activeSelf && !panel.ShowPanOnStart.activeSelf && panel.HidePanOnStart.activeSelf);
            // Resuming plays no new pause sound; the count is still one.
            Assert.Equal(1, Playing(panel.pauseAudio));
            Transitions.Self.PauseToggle();
            EngineLoop.RunFor(1.1f);
            Assert.True(panel.Inner.activeSelf);
            // Starting a level through GameManager while paused resumes time and hides the panel.
            var level = Level(Hero());
            Camera.main.gameObject.AddComponent<CameraScript>();
            level.InitialWeapons = new System.Collections.Generic.List<GameObject>();
            level.gameObject.AddComponent<GameManager>();
            Assert.Equal(1, Time.timeScale);
            Assert.True(!panel.Inner.activeSelf && panel.HidePanOnStart.activeSelf);
            Assert.Equal(0, Playing(panel.pauseAudio));
        }
    }
}
