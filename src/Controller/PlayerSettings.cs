/*
 * Drives the settings screen. It fills the resolution, fullscreen, language and graphics switches
 * and the music and effects sliders from PlayerPrefs, and writes every change back. Each switch
 * listener stores the chosen item's Key under its own PlayerPrefs key, and resolution, fullscreen
 * and graphics also apply the choice at once. Slider changes go to PlayerPrefs and to exposed
 * AudioMixer parameters, and a change to the effects volume plays an effects-group AudioSource as
 * a sample. Each control is optional; GoBack saves and returns to ui_start.
 */
using System;
using System.Linq;
using DG.Tweening;
using InControl;
using UI.Switch;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Utils.LoadingScreen;

namespace Controller
{
    public class PlayerSettings : MonoBehaviour
    {
        public AudioMixer AudioMixer;
        public Slider Music;
        public Slider Effects;
        private AudioSource _effectAudioSource;
        public SwitchController Language;       
        public SwitchController Resolution;
        public SwitchController Fullscreen;
        public SwitchController Graphics;
        public Button GoBack;
        private InputDevice _inputDevice;

        private System.Collections.Generic.List<Resolution> GetResolutions()
        {
            // Keeps resolutions wider than 800, one per size (the monitor lists a size once for each
            // refresh rate), and sorts them from largest to smallest area. First() in Start fails if
            // the list is empty.
            return Screen.resolutions.Where(c => c.width > 800).GroupBy(c => new { c.width, c.height }).Select(c => c.First())
                .OrderByDescending(c => c.height * c.width).ToList();
        }

        void Start()
        {
            // The same filtered list is rebuilt in SetResolution, so the switch keys and the
            // lookup there agree.
            var resolutions = GetResolutions();

            var largestResolution = resolutions.First();
            var currentResolution = Screen.currentResolution;
            // Keys have the form "WIDTHxHEIGHT", for example "1920x1080". This one is used when no
            // resolution has been saved.
            var currentResolutionKey = string.Format("{0}x{1}", Screen.currentResolution.width, Screen.currentResolution.height);

            // Needs an AudioSource in the scene routed to a mixer group named Effects; First
            // throws when none is found.
            _effectAudioSource =
                FindObjectsOfType<AudioSource>().First(c => c.outputAudioMixerGroup.name == "Effects");
            _effectAudioSource.mute = true;
            // An empty sequence with a 1-second delay acts as a timer that unmutes the source. Any
            // sample triggered while the sliders are first set is therefore silent.
            DOTween.Sequence().SetAutoKill(true).SetDelay(1)
                .OnComplete(() =>
                {
                    if (_effectAudioSource != null)
                    {
                        _effectAudioSource.mute = false;
                    }
                });
            
            if(Resolution)
            {
                Resolution.Items = resolutions.Select(c => new DictionaryItem
                {
                    Key = string.Format("{0}x{1}", c.width, c.height),
                    Value = string.Format("{0}x{1}", c.width, c.height)
                }).ToList();
                // Here the saved key is restored before the listeners are attached, whereas
                // Fullscreen and Graphics attach theirs first. Any change event that SetCurrentKey
                // raises therefore reaches listeners only for those two.
                Resolution.SetCurrentKey(TryGetValue("KeyResolution", currentResolutionKey));
                Resolution.onValueChanged.AddListener((value) =>
                {
                    SaveData("KeyResolution", value);
                });
                // Two listeners run in order: the first saves the choice, the second applies it.
                Resolution.onValueChanged.AddListener(SetResolution);
            }

            if (Music && Effects)
            {
                Music.onValueChanged.AddListener((value) =>
                {
                    SaveVolume("MusicVolume", value);
                });
                Effects.onValueChanged.AddListener((value) =>
                {
                    SaveVolume("EffectsVolume", value);
                });

                // The values are set after the listeners, so a restored value that differs from
                // the slider's current one also goes through SaveVolume and reaches the mixer.
                Music.value = TryGetValue("MusicVolume", 0);
                Effects.value = TryGetValue("EffectsVolume", 0);
            }

            if (Fullscreen)
            {             
                Fullscreen.onValueChanged.AddListener((value) =>
                {
                    SaveData("KeyFullscreen", value);
                });
                Fullscreen.onValueChanged.AddListener(SetFullscreen);
                Fullscreen.SetCurrentKey(TryGetValue("KeyFullscreen", "on"));
            }

            if(Language)
            {
                Language.onValueChanged.AddListener((value) =>
                {
                    SaveData("KeyLanguage", value);
                });
                Language.SetCurrentKey(TryGetValue("KeyLanguage", "en"));
            }

            if (Graphics)
            {
                Graphics.onValueChanged.AddListener((value) =>
                {
                    SaveData("KeyGraphics", value);
                });
                Graphics.onValueChanged.AddListener(SetGraphics);
                Graphics.SetCurrentKey(TryGetValue("KeyGraphics", "high"));
            }

            if(GoBack)
            {
                GoBack.onClick.AddListener(SaveAndExit);
            }
        }

        private void SetGraphics(DictionaryItem item)
        {
            // The item's position in Graphics.Items is used as the quality level, so the item
            // order must match the QualitySettings levels; IndexOf returns -1 for an item that is
            // not in the list.
            var level = Graphics.Items.IndexOf(item);
            QualitySettings.SetQualityLevel(level);
        }

        private void SetResolution(DictionaryItem item)
        {
            var resolutions = GetResolutions();
            // GetResolutions keeps one entry per size, so at most one matches; with no match the
            // default struct is used, with width and height 0.
            var resolution = resolutions.SingleOrDefault(c => string.Format("{0}x{1}", c.width, c.height) == item.Key);
            // Keeps the current fullscreen state; only the size changes.
            Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);
        }

        private void SetFullscreen(DictionaryItem item)
        {
            // Only the key "on" enables fullscreen; any other key makes the game windowed.
            Screen.fullScreen = item.Key == "on";
        }

        private void SaveAndExit()
        {
            // Writes all PlayerPrefs changes to disk before the scene changes.
            PlayerPrefs.Save();
            LoadingScreen.GotoWithoutLoading("ui_start");
        }

        private float TryGetValue(string key, float defaultValue)
        {               
            return PlayerPrefs.GetFloat(key, defaultValue);           
        }

        private string TryGetValue(string key, string defaultValue)
        {
            return PlayerPrefs.GetString(key, defaultValue);
        }

        private void SaveVolume(string key, float value)
        {
            PlayerPrefs.SetFloat(key, value);
            // The saved value is read back and set on the mixer's exposed parameter, unchanged
            // from the slider's units.
            if (key == "MusicVolume")
            {
                AudioMixer.SetFloat("musicVolume", PlayerPrefs.GetFloat("MusicVolume", 0));
            }

            if (key == "EffectsVolume")
            {
                AudioMixer.SetFloat("effectsVolume", PlayerPrefs.GetFloat("EffectsVolume", 0));
                // The sample starts after a 1-second delay and only when it is not already
                // playing, so dragging the slider does not restart it on every step.
                if (_effectAudioSource && !_effectAudioSource.isPlaying)
                {
                    _effectAudioSource.PlayDelayed(1);
                }
            }
        }

        private void SaveData(string key, UI.Switch.DictionaryItem item)
        {
            // Only the item's Key is stored; Start passes it back to SetCurrentKey on the next
            // visit.
            PlayerPrefs.SetString(key, item.Key);
        }

    

    }


}
