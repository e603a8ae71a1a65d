// Stand-in for UnityEngine's AudioSource (plain engine stand-in): plays nothing; isPlaying holds from Play or PlayDelayed
// until the clip's length has passed in unscaled time, or until Stop; a loop holds on.
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool mute { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }

        bool _playing;
        double _end;

        static double Now => Time.unscaledD + 1e-6;

        public bool isPlaying => _playing && (loop || Now < _end);

        public void Play() => PlayDelayed(0f);

        public void PlayDelayed(float delay)
        {
            _playing = clip != null;
            _end = Time.unscaledD + delay + (clip != null ? clip.length : 0f);
        }

        public void Stop() => _playing = false;

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            var source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.Play();
            Destroy(go, clip.length);
        }
    }
}
