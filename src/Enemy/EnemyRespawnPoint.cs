/*
 * Spawns a list of prefabs one at a time once activated. Reset copies GameObjects into a queue and
 * Activate arms the point. Update starts it after PauseOnStart, provided there is no PreviousPoint
 * or the previous one is Completed with all its spawns gone. While running, it dequeues an item
 * every TimeLaps seconds, pausing while more than 30 Movement objects exist. Each item comes
 * through a DOTween sequence: an optional pre-birth effect shows for TimeToShowPreborn, then
 * LevelManager.InitializeItem runs. Completed turns true when the queue is empty, which lets a
 * following point start.
 */
using System.Collections.Generic;
using Assets.Scripts.Enemy;
using DG.Tweening;
using Manager;
using UnityEngine;

namespace Enemy
{
    public class EnemyRespawnPoint : ActivatingObject
    {
        public float PauseOnStart;
        public GameObject[] GameObjects;
        public float TimeLaps = 1;
        public bool FlyingPoint;
        public bool WithPrebornAnimation;
        public GameObject PreBornAnimation;
        public EnemyRespawnPoint PreviousPoint;
        [SerializeField]
        private Queue<GameObject> _queue;
        [SerializeField]
        private bool _active;
        [SerializeField]
        private bool _started;
        private float _timer;
        private float _timeBetweenAttacks = 1f;
        public float TimeToShowPreborn;

        private List<GameObject> _bindedObjects;

        [SerializeField]
        private bool _killed;

        public bool CreationFinished
        {
            get { return _queue.Count == 0; }
        }

        public bool CreationStarted
        {
            get { return _started; }
        }

        private void Start()
        {
            Reset();
        }

        public bool WaitForAllDying;

        /// <summary>
        /// A destroyed Unity object compares equal to null, so this is true once every spawned
        /// object is gone. An empty list counts as all dead.
        /// </summary>
        public bool GetAllIsDying()
        {
            foreach (GameObject bindedObject in _bindedObjects)
            {
                if (!bindedObject.Equals(null))
                {
                    return false;
                }
            }

            return true;
        }

        private void Update()
        {
            if (_active && !_started)
            {
                if (PreviousPoint == null || (PreviousPoint.Completed && PreviousPoint.GetAllIsDying()))
                {
                    // Until SetStarted runs, each frame schedules another call. Extra calls only
                    // set the flag again.
                    Invoke("SetStarted", PauseOnStart);
                }
            }

            if (_active && _started)
            {
                // The timer grows only while the queue holds items and is zeroed after each
                // dequeue, so GenerateItem is not reached on an empty queue when TimeLaps is
                // non-negative.
                if (_timer > TimeLaps)
                {
                    // Spawning waits while more than 30 Movement objects exist. The timer stays
                    // past TimeLaps, so the next item comes as soon as the count drops.
                    if (FindObjectsOfType<Movement>().Length > 30)
                    {
                        Debug.Log("Too much objects");
                        return;
                    }

                    _timer = 0f;
                    GenerateItem();

                    _timer = 0f;
                }
            }

            if (_queue != null && _queue.Count > 0)
            {
                _timer += Time.deltaTime;
            }

            if (_queue != null)
            {
                // Completed is the inherited flag that following points check.
                Completed = _queue.Count == 0;
            }
        }

        private void GenerateItem()
        {
            var itemToCreate = _queue.Dequeue();
            // Remaining count after the dequeue. With three items the spawns get "2", "1" and then
            // "0".
            var currentItem = (_queue.Count).ToString();

            // The sequence has only a delay. With TimeLaps 1 and TimeToShowPreborn 0.5, an item
            // dequeued at t appears at t + 0.5, and the timer reset there puts the next dequeue at
            // t + 1.5.
            DOTween.Sequence()
                .OnPlay(() =>
                {
                    _killed = false;
                    if (WithPrebornAnimation)
                    {
                        var smoke = Instantiate(PreBornAnimation, gameObject.transform.position, Quaternion.identity);
                        Destroy(smoke, TimeToShowPreborn);
                    }
                })
                .SetDelay(TimeToShowPreborn)
                .OnComplete(() =>
                {
                    // Stops if the sequence was killed or the prefab reference no longer exists.
                    if (_killed || !itemToCreate) return;

                    var levelManager = FindObjectOfType<LevelManager>();
                    var yPos = transform.position.y;

                    // A flying enemy from a non-flying point always spawns at height 16.
                    if (itemToCreate.GetComponent<Assets.Scripts.Enemy.Flying.EnemyFly>())
                    {
                        if (!FlyingPoint)
                        {
                            yPos = 16f;
                        }
                    }


                    GameObject createdObject;
                    // Static items keep the position stored in their prefab instead of the
                    // point's.
                    if (itemToCreate.GetComponent<StaticItems>())
                    {
                        createdObject = levelManager.InitializeItem(itemToCreate, itemToCreate.transform.position.x,
                            itemToCreate.transform.position.y, currentItem);
                    }
                    else
                    {
                        createdObject = levelManager.InitializeItem(itemToCreate, transform.position.x,
                            yPos, currentItem);
                    }

                    _timer = 0f;
                    // Kept so GetAllIsDying can tell when every spawn from this point is gone.
                    _bindedObjects.Add(createdObject);
                })
                .OnKill(() =>
                {
                    _timer = 0f;
                    _killed = true;
                });
        }

        public override void Activate()
        {
            _active = true;
            // Clearing _started makes the pause and the wait for the previous point run again. The
            // queue is refilled only by Reset.
            _started = false;

            Debug.Log(name + " activated respawn point");
        }

        private void SetStarted()
        {
            _started = true;
        }

        public override void Reset()
        {
            _queue = new Queue<GameObject>(GameObjects);
            _active = false;
            _started = false;
            _killed = false;
            _bindedObjects = new List<GameObject>();
            base.Reset();
        }
    }
}
