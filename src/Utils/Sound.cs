using UnityEngine;

namespace Utils
{
    public static class Sound
    {
        // Plays the clip from a temporary object that is destroyed when the clip ends. Effects go
        // out through the scene's "Effects" mixer group. A missing clip plays nothing and gives null.
        public static AudioSource PlayClipAt(this AudioClip clip, Vector3 pos, bool isEffect = false)
        {
            if (!clip)
            {
                return null;
            }

            var temp = new GameObject("TempAudio " + clip.name);
            temp.transform.position = pos;
            var source = temp.AddComponent<AudioSource>();
            source.clip = clip;
            if (isEffect)
            {
                source.outputAudioMixerGroup = FindEffectsGroup();
            }
            source.Play();
            Object.Destroy(temp, clip.length);
            return source;
        }

        public static void StopSound(AudioClip clip)
        {
            foreach (var source in Object.FindObjectsOfType<AudioSource>())
            {
                if (source.clip == clip)
                {
                    source.Stop();
                }
            }
        }

        private static UnityEngine.Audio.AudioMixerGroup FindEffectsGroup()
        {
            foreach (var source in Object.FindObjectsOfType<AudioSource>())
            {
                if (source.outputAudioMixerGroup != null && source.outputAudioMixerGroup.name == "Effects")
                {
                    return source.outputAudioMixerGroup;
                }
            }

            return null;
        }
    }
}
