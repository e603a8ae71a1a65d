/*
 * Runs a wave encounter. The first time the Player enters its trigger, it activates every
 * ActivatingObject component on the bound points. When exactly two bound points carry WaveBound,
 * it also activates the DangerEffect and, if RoomIndex is set, enters a ProCamera2D room. From
 * then until completion, each frame checks that every bound EnemyRespawnPoint is completed and
 * that no active Enemy-tagged collider remains inside the area between the two bounds. Then
 * WaveComplete exits the room, hides both bounds and shows the GoStart label, and SetDefaultState
 * clears both flags and resets points and camera so the wave can run again.
 */
using System.Linq;
using Assets.Scripts.Effects;
using Assets.Scripts.Enemy;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;

namespace Enemy
{
    public class RespawnPointsActivator : MonoBehaviour
    {
        public Assets.Scripts.Enemy.ActivatingObject[] BindedPoints;
        [SerializeField]
        private bool _checked;
        [SerializeField]
        private bool _completed;
        public int RoomIndex = -1;
        public int CheckpointIdx = -1;
        public bool ActiviteOnPlace = true;
        private void Start()
        {
            // Null entries are dropped once at Start, though later lookups still guard against
            // points destroyed afterwards.
            BindedPoints = BindedPoints.Where(c=>c!=null).ToArray();
            
        }

        void OnTriggerEnter2D(Collider2D activeCollider)
        {
            // _checked makes the trigger act only once until SetDefaultState clears it.
            if(_checked)
                return;
            if (activeCollider.gameObject.CompareTag("Player"))
            {
                _checked = true;
                Activite();
                var binded = BindedPoints.Where(c => c != null && c.GetComponent<WaveBound>()).ToList();
                // With more or fewer than two WaveBound points, the points are still activated,
                // but no danger effect or room entry follows.
                if(binded.Count != 2)
                    return;
                float min = Mathf.Min(binded[0].gameObject.transform.position.x, binded[1].gameObject.transform.position.x);
                float max = Mathf.Max(binded[0].gameObject.transform.position.x, binded[1].gameObject.transform.position.x);
                Debug.Log("min:"+min+", Max:"+max);
                UnityEngine.Object.FindObjectOfType<DangerEffect>().Activite();
                if(_completed)
                    return;
                if (RoomIndex >= 0)
                {
                    ProCamera2D.Instance.GetComponent<ProCamera2DRooms>().EnterRoom(RoomIndex, true);
                }

                    
            }
        }

        public void Update()
        {
            if(_completed)
                return;
            if(this.BindedPoints == null)
            {
                return;
            }
            if(!_checked)
                return;
            var binded = BindedPoints.Where(c => c != null && c.GetComponent<WaveBound>()).ToList();
            Collider2D[] nearbyObject = Physics2D.OverlapCircleAll(gameObject.transform.position, 50);
            // Without two bounds all limits stay 0, so the strict 0 < x < 0 test matches no enemy
            // and completion depends on the points alone.
            float minX =0, maxX = 0, minY = 0, maxY = 0;
            if (binded.Count == 2)
            {
                GameObject player = GameObject.FindGameObjectWithTag("Player");
                minX = Mathf.Min(binded[0].transform.position.x, binded[1].transform.position.x); 
                maxX = Mathf.Max(binded[0].transform.position.x, binded[1].transform.position.x);
                minY = player.transform.position.y - 10;
                maxY = player.transform.position.y + 10;
            }

            // Example: bounds at x 10 and 30 with the player at y 5 count an enemy at (20, 12) but
            // not one at (30, 12), since the limits are exclusive; only colliders within 50 units
            // of this object are considered.
            var enemies =
                nearbyObject.Where(
                    c => c.CompareTag("Enemy") && c.isActiveAndEnabled && c.gameObject.transform.position.x > minX && c.gameObject.transform.position.x < maxX  && c.gameObject.transform.position.y > minY && c.gameObject.transform.position.y < maxY);
            // True when every EnemyRespawnPoint among the bound points is completed; other
            // activating objects and destroyed points are ignored.
            bool allPointsCompleted = BindedPoints.Count(c => c != null && c.GetComponent<EnemyRespawnPoint>() && !c.Completed) == 0;
                if (_checked&& allPointsCompleted && !enemies.Any() && !_completed)
                {
                    Debug.Log(name+": Wave complete");
                WaveComplete();
            }
        }

        public void Activite()
        {
            foreach (Assets.Scripts.Enemy.ActivatingObject obj in BindedPoints.Where(c => c != null))
            {
               // Every ActivatingObject component on the bound point's object is activated, not
               // only the one stored in the array.
               obj.gameObject.GetComponents<Assets.Scripts.Enemy.ActivatingObject>().ToList().ForEach(c=>c.Activate());
            }
        }

        /// <summary>
        /// When ActiviteOnPlace is set, a prefab copy appears at each bound point and is destroyed
        /// after timeToShow, and Activite runs by name after the same delay.
        /// </summary>
        public void ActivitePreborn(GameObject prefab, float timeToShow)
        {
            if (ActiviteOnPlace)
            {
                foreach (Assets.Scripts.Enemy.ActivatingObject obj in BindedPoints.Where(c => c != null))
                {
                    GameObject go = UnityEngine.Object.Instantiate(prefab, obj.gameObject.transform.position,
                                                                   Quaternion.identity);
                    Destroy(go, timeToShow);
                }
            }

            Invoke("Activite", timeToShow);
        }

        /// <summary>
        /// Only the first ActivatingObject component on each point is reset, and the camera is
        /// reset even when no rooms component exists.
        /// </summary>
        public void SetDefaultState()
        {
            _checked = false;
            _completed = false;
            foreach (var obj in BindedPoints)
            {
                if (obj && obj.GetComponent<Assets.Scripts.Enemy.ActivatingObject>())
                {
                    obj.GetComponent<Assets.Scripts.Enemy.ActivatingObject>().Reset();
                }
            }
            if(ProCamera2D.Instance.GetComponent<ProCamera2DRooms>())
                ProCamera2D.Instance.GetComponent<ProCamera2DRooms>().ExitRoom();
            ProCamera2D.Instance.Reset(true, true, true);

        }

        void WaveComplete()
        {
            // The room is left and the camera reset only on the first completion and only when
            // RoomIndex is set.
            if(!_completed)
            {
                if (RoomIndex >= 0)
                {
                    ProCamera2D.Instance.GetComponent<ProCamera2DRooms>().ExitRoom();
                    ProCamera2D.Instance.Reset(true, true, true);
                }
                    
                }

            _completed = true;
            var binded = BindedPoints.Where(c => c != null && c.GetComponent<WaveBound>()).ToList();
            // Hiding both bounds opens the area again, and the GoStart label is shown only if such
            // an object exists.
            if (binded.Count == 2)
            {
                binded[0].gameObject.SetActive(false);
                binded[1].gameObject.SetActive(false);
                var goStart = UnityEngine.Object.FindObjectOfType<GoStart>();
                if (goStart)
                {
                    goStart.ShowLabel();
                }
            }
        }

        /// <summary>
        /// Returns false while any bound respawn point that does not wait for all enemies to die
        /// has not finished creating. Otherwise it returns true only when no active Enemy-tagged
        /// collider lies within 250 units.
        /// </summary>
        public bool CheckIsAllDying()
        {
            foreach (var obj in BindedPoints)
            {
                var point = obj ? obj.GetComponent<EnemyRespawnPoint>() : null;
                if (obj && point)
                {
                    if(point.WaitForAllDying)
                        continue;
                    if (!point.CreationFinished)
                        return false;
                }
            }

            Collider2D[] nearbyObject = Physics2D.OverlapCircleAll(gameObject.transform.position, 250);
            var enemies =
                nearbyObject.Where(
                    c => c.CompareTag("Enemy") && c.isActiveAndEnabled);
            return !enemies.Any();
        }
    }
}
