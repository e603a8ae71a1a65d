/*
 * Applies saved settings when the scene starts: the language in Awake, falling back to code "en",
 * and then the effects and music mixer volumes in Start.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.Audio;

namespace Controller
{
    public class SettingsInitializer : MonoBehaviour
    {
        public AudioMixer AudioMixer;


        private void Awake()
        {
            var languageCode = PlayerPrefs.GetString("KeyLanguage", "en");
            var language = LocalizationManager.GetLanguageFromCode(languageCode);
            LocalizationManager.SetLanguageAndCode(language, languageCode, false, true);
        }

        private void Start()
        {
            // GetFloat returns 0 for a missing key, so an unsaved volume sets the exposed
            // parameter to 0.
            AudioMixer.SetFloat("effectsVolume", PlayerPrefs.GetFloat("EffectsVolume"));
            AudioMixer.SetFloat("musicVolume", PlayerPrefs.GetFloat("MusicVolume"));
        }
    }
}
