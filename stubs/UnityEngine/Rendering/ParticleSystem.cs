// Stand-in for UnityEngine's ParticleSystem (plain engine stand-in): play state and playback speed; no particles are simulated.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        bool _playing;
        public bool isPlaying => _playing;
        public bool isStopped => !_playing;
        public float playbackSpeed { get; set; } = 1f;

        public void Play(bool withChildren = true) { foreach (var p in Affected(withChildren)) p._playing = true; }
        public void Stop(bool withChildren = true) { foreach (var p in Affected(withChildren)) p._playing = false; }

        ParticleSystem[] Affected(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
    }
}
