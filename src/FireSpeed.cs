/*
 * Gives each particle system a random playback speed between 0.8 and 1.2 at start.
 */
using UnityEngine;

public class FireSpeed : MonoBehaviour {
    private const float DEVIATION = 0.2f;

    void Start () {
        float speed = Random.Range(0.8f,1.2f);
        GetComponent<ParticleSystem>().playbackSpeed = speed;
    }
}
