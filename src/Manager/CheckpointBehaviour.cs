/*
 * When a Player-tagged collider enters, the checkpoint is marked active in its animator. Its
 * respawn position and Index are reported to the LevelManager, and the player's weapon state and
 * statistics are saved. Manager and animator are looked up in Start.
 */
using UnityEngine;
using Utils;
using Assets.Scripts.Statistic;
using System;

namespace Manager
{
    public class CheckpointBehaviour : MonoBehaviour
    {
        public int Index;
        
        public AudioClip checkAudio;

        public Transform PointToBorn;
        
        private LevelManager Manager;

        private Animator _animator;

        private bool isActivated;

        void Start()
        {
            Manager = FindObjectOfType<LevelManager>();
            _animator = GetComponentInChildren<Animator>();
        }

        void OnTriggerEnter2D(Collider2D col)
        {
            Debug.Log("Checkpoint");
            if (col.gameObject.CompareTag("Player"))
            {
                _animator.SetBool("Active", true);

                Vector2 pos = new Vector2(transform.position.x, transform.position.y );
                
                // When PointToBorn is assigned, its position replaces the checkpoint's own
                // position as the respawn spot.
                if (PointToBorn)
                {
                    pos = PointToBorn.position;
                }

                Manager.SetCheckpointPosition(pos.x, pos.y, Index);

                Debug.Log("Checkpoint");
                
                Manager.SaveLastWeaponState(col.gameObject);
                Manager.SaveStatistic();

                // isActivated gates only the sound; position and state saving repeat on every
                // entry.
                if (checkAudio != null && !isActivated)
                {
                    isActivated = true;
                    Sound.PlayClipAt(checkAudio, new Vector3(), true);
                }
            }
        }
    }
}
