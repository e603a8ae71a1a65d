/*
 * Fires the animator's "Active" trigger at random intervals while the object is visible to a
 * camera, and pauses the count while it is not.
 */
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Things.ScareCrow
{
    public class ScarecrowTrigger : MonoBehaviour
    {
        public Animator Animator;

        private float _time;
        private int _nextTime = 3;
        private bool _active = true;

        void Update()
        {
            if (!_active)
            {
                return;
            }

            _time += Time.deltaTime;
            if (_time > _nextTime)
            {
                // The integer Random.Range excludes its upper bound, so the next wait is 2, 3 or 4
                // seconds; the first wait is 3.
                _nextTime = Random.Range(2, 5);
                _time = 0;
                Animator.SetTrigger("Active");
            }
        }

        private void OnBecameInvisible()
        {
            _active = false;
        }

        void OnBecameVisible()
        {
            _active = true;
        }
    }
}
