/*
 * While active, spawns the chosen effect at random points inside ExploitedArea's bounding box
 * every Frequency seconds, parented here and removed after two seconds. SetActive picks
 * ExplosionEffect and SetActiveWeakpoint picks WeakPointEffect, and each also switches spawning on
 * or off.
 */
using UnityEngine;
namespace Things.Effects
{
    public class DestroyExplosion : MonoBehaviour
    {
        public GameObject ExplosionEffect;
        public GameObject WeakPointEffect;
        public Collider2D ExploitedArea;
        GameObject _currentExplosionEffect;
        public float Frequency = 0.15f;
        private float _time;
        private bool _active = false;

        public void GenerateExplosions()
        {
            // Bounds is an axis-aligned box, so points can fall outside a collider that is not
            // rectangular.
            var y = UnityEngine.Random.Range(ExploitedArea.bounds.min.y, ExploitedArea.bounds.max.y);
            var x = UnityEngine.Random.Range(ExploitedArea.bounds.min.x, ExploitedArea.bounds.max.x);

            if (_currentExplosionEffect)
            {
                GameObject explosion = Instantiate(_currentExplosionEffect, new Vector2(x, y), Quaternion.identity, transform);
                Destroy(explosion, 2f);
            }
        }

        internal void SetActive(bool active)
        {
            _currentExplosionEffect = ExplosionEffect; 
            _active = active;
        }

        internal void SetActiveWeakpoint(bool active)
        {
            _currentExplosionEffect = WeakPointEffect;
            _active = active;
        }

        // Update is called once per frame
        void Update()
        {
            if (!_active)
            {
                return;
            }

            _time += Time.deltaTime;
            // Resetting to zero drops the overshoot. At 60 frames per second with Frequency 0.15,
            // a burst comes about every tenth frame.
            if (_time > Frequency)
            {
                _time = 0;
                GenerateExplosions();
            }
        }
    }
}
