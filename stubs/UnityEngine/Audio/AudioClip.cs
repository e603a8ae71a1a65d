// Stand-in for UnityEngine's AudioClip (plain engine stand-in): a named clip with a length in seconds and no samples.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
        public float length { get; }
    }
}
