/*
 * Throws a spinning object away from the hero when it starts, plays its sound after soundtime, and
 * destroys it after pitchTime or as soon as no camera sees it.
 */
using Utils;
using UnityEngine;

namespace Assets.Scripts.Things
{
    public class Sleeve : MonoBehaviour
    {
        public AudioSource sleeveSound;
        GameObject player;
        private global::Player.HeroController controller;
        public float back = -6f;
        public float up = 6f;
        public float direction = 1f;
        public float pitchTime = 2f;
        public float soundtime = 1f;
        
        void Start()
        {
            // Pitch sets enabled back to true straight away, so the component ends up enabled and
            // spinning.
            this.enabled = false;
            Pitch();
        }

        void Update()
        {
            transform.Rotate(new Vector3(0, 0, 7));
        }

        void Pitch()
        {
            player = GameObject.FindGameObjectWithTag("Player");
            controller = player.GetComponent<global::Player.HeroController>();
            this.enabled = true;
            direction = controller.FacingLeft ? -1 : 1;

            // Example: back -6 and heroSpeed 10 give 4, so the object flies at 4 units per second
            // in the facing direction; a heroSpeed below 6 sends it the other way.
            var xImpulse = (back + controller.heroSpeed) * direction;

            GetComponent<Rigidbody2D>().velocity = new Vector2(xImpulse, up);
            Invoke("Destroy", pitchTime);
            Invoke("PlaySound", soundtime);
        }

        void Destroy()
        {
            Destroy(this.gameObject);
        }

        void PlaySound()
        {
            if (!sleeveSound.isPlaying)
            {
                Sound.PlayClipAt(sleeveSound.clip, gameObject.transform.position, true);
            }
        }

        private void OnBecameInvisible()
        {
            Destroy(gameObject);
        }
    }
}
