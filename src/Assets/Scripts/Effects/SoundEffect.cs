/*
 * Plays Clip once at the object's position when it starts.
 */
using UnityEngine;
using Utils;

namespace Assets.Scripts.Effects
{
  public class SoundEffect: MonoBehaviour
  {
    public AudioClip Clip;
    
    void Start()
    {
      Sound.PlayClipAt(Clip, gameObject.transform.position);
    }
  }
}
