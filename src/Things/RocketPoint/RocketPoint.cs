/*
 * Spawns Rocket at PointStart over and over while the player is inside this trigger, with at most
 * one timing sequence running at a time.
 */
using Manager;
using DG.Tweening;
using UnityEngine;

namespace Things.RocketPoint
{
    public class RocketPoint : MonoBehaviour, IRespawning
    {
        public GameObject Rocket;
        public GameObject PointStart;
        public float Pause = 1.5f;
        private bool _inAction;
        private bool _heroIsNearby;

        void Execute()
        {
            Instantiate(Rocket, PointStart.transform.position, Quaternion.identity);
        }

        void Update()
        {
            if (!_heroIsNearby)
            {
                return;
            }
            
            if(_inAction)
            {
                return;
            }

            // _inAction stops Update from starting a second sequence. The sequence spawns a rocket
            // when it plays and clears the flag on completion after Pause seconds, so rockets keep
            // coming about every Pause seconds while the player stays.
            _inAction = true;

            DOTween.Sequence()
                .SetAutoKill()
                .SetDelay(Pause)
                .OnPlay(() =>
                {
                    Execute();
                })
                .OnComplete(() => { _inAction = false;  });
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            if (other.gameObject.CompareTag("Player"))
            {
                _heroIsNearby = true;
            }
        }

        void OnTriggerExit2D(Collider2D other)
        {
            if (other.gameObject.CompareTag("Player"))
            {
                _heroIsNearby = false;
            }
        }

        /// <summary>
        /// Clears both flags at once; a sequence still running will also clear _inAction when it
        /// completes.
        /// </summary>
        public void Respawn()
        {
            _inAction = false;
            _heroIsNearby = false;
        }
    }
}
