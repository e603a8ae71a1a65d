using UnityEngine;

namespace Enemy
{
    // Plays the enemy's clip where it stands (e.g. its shout when it spots the hero).
    public class SoundPlayer : MonoBehaviour
    {
        public AudioClip Clip;

        public void Play()
        {
            global::Utils.Sound.PlayClipAt(Clip, transform.position);
        }
    }
}
