/*
 * Fires the animator's "Active" trigger at most once per TimeToRepeat seconds while the player is
 * within DistanceToPlayer.
 */
using UnityEngine;

namespace Assets.Scripts.Things
{
    public class Plane : MonoBehaviour
    {
        public int DistanceToPlayer = 15;
        public float TimeToRepeat = 10f;

        private bool _isOn;
        public Animator Animator;
        private float _lastTime;

        // Use this for initialization
        void Start()
        {
            _lastTime = Time.time;
            // The integer Random.Range gives 0 to 9, so a TimeToRepeat of 10 becomes 10 to 19 and
            // separate planes get different periods.
            TimeToRepeat = TimeToRepeat + Random.Range(0, 10);
        }

        // Update is called once per frame
        void Update()
        {
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            if (Vector2.Distance(transform.position, player.transform.position) < DistanceToPlayer)
            {
                _isOn = true;

                // _lastTime moves only when the trigger fires, so time spent out of range counts,
                // and a player returning after a long absence sets it off at once.
                if (Time.time - _lastTime >= TimeToRepeat)
                {
                    Animator.SetTrigger("Active");
                    _lastTime = Time.time;
                }
            }
            else
            {
                _isOn = false;
            }
        }
    }
}
