/*
 * Tests localized phrases, the language toggle and named event callbacks. Fonts are registered
 * under resource paths, and the language is saved in PlayerPrefs and applied by a
 * SettingsInitializer before the Phrase starts. The phrase's text and the font it gives a Text
 * panel are then checked.
 */
using Controller;
using Dialogs.Resources.Actions;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Flow
{
    public class Words : FlowTest
    {
        /// <summary>
        /// An empty key keeps the authored text, while the font still follows the ru language.
        /// </summary>
        [Theory]
        [InlineData("ru", "Term1", "Первая фраза", "Fonts/RegularCyrillic")]
        [InlineData("en", "Term2", "Second phrase", "Fonts/Regular")]
        [InlineData("ru", "", "authored", "Fonts/RegularCyrillic")]
        public void C17_phrase_takes_its_text_and_font_in_the_current_language(string code, string key, string text, string font)
        {
            var regular = new Font(); var cyrillic = new Font();
            Resources.Register("Fonts/Regular", regular); Resources.Register("Fonts/RegularCyrillic", cyrillic);
            PlayerPrefs.SetString("KeyLanguage", code);
            Add<SettingsInitializer>("Init", s => s.AudioMixer = new UnityEngine.Audio.AudioMixer());
            var phrase = Add<Phrase>("Phrase", p => { p.LocalizationKey = key; p.Text = "authored"; });
            EngineLoop.Frame();
            Assert.Equal(text, phrase.Text);
            var panel = Add<Text>("Panel");
            // Create is what copies the font onto the panel, chosen by the current language.
            phrase.Create(panel, null);
            Assert.Same(font == "Fonts/Regular" ? regular : cyrillic, panel.font);
        }

        /// <summary>
        /// After 3.1 s the toggle has moved on to Russian.
        /// </summary>
        [Fact]
        public void C17_toggle_language_moves_to_the_next_language_after_three_seconds()
        {
            Add<ToggleLanguage>("Toggle");
            EngineLoop.RunFor(3.1f);
            Assert.Equal("Russian", LocalizationManager.CurrentLanguage);
        }

        /// <summary>
        /// An empty MethodName sends nothing; ShowLabel enables the Image.
        /// </summary>
        [Fact]
        public void C17_event_callback_sends_its_method_only_when_named()
        {
            var go = Add<GoStart>("Go", g => { g.Image = With<Image>(g); g.Image.enabled = false; g.Duration = 1; });
            new EventCallback { Target = go, MethodName = "" }.Execute(go);
            Assert.False(go.Image.enabled);
            new EventCallback { Target = go, MethodName = "ShowLabel" }.Execute(go);
            Assert.True(go.Image.enabled);
        }
    }
}
