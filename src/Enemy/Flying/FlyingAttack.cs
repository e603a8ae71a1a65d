/*
 * Drops a bomb when the flyer is above the player and within 1 unit horizontally, at most once per
 * timeBetweenAttacks seconds. BombStart spawns the bomb prefab 3.7 units below and plays the drop
 * sound. It then sets "NoBomb", stops further checks through _noBombLeft and makes the EnemyFly
 * flee. Subclasses replace the virtual DropThing.
 */
using Assets.Scripts.Enemy.Flying;
using System;
using UnityEngine;
using Utils;

namespace Enemy.Flying
{
    public class FlyingAttack : Assets.Scripts.Enemy.BaseEnemyAttack
    {
        public GameObject bomb;
        public AudioClip FishDropSound;
        public Animator anim;

        private Transform player;
        private float timer;

        float timeBetweenAttacks = 1f;

        private bool _noBombLeft;

        void Update()
        {
            // After a bomb has dropped, the flyer never attacks again.
            if (_noBombLeft) return;

            // The timer runs even while the flyer isn't lined up, so a drop can come on the first
            // aligned frame.
            timer += Time.deltaTime;

            player = GameObject.FindGameObjectWithTag("Player").transform;

            if (Math.Abs(transform.position.x - player.position.x) < 1f)
            {
                if (transform.position.y > player.position.y)
                {
                    if (timer >= timeBetweenAttacks)
                    {
                        DropThing();
                        timer = 0f;
                    }
                }
            }
        }

        void BombStart()
        {
            Sound.PlayClipAt(FishDropSound, transform.position, true);

            var position = new Vector2(transform.position.x, transform.position.y - 3.7f);
            Instantiate(bomb, position, Quaternion.identity);
            anim.SetBool("NoBomb", true);

            _noBombLeft = true;
            Debug.Log("Flying Attack!!");

            GetComponent<EnemyFly>().FlyAway();
        }

        public virtual void DropThing()
        {
            BombStart();
        }
    }
}
