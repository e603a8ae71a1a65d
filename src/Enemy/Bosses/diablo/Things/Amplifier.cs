/*
 * Acts as a stage prop the boss fires through. ShootStart sets the Active animator trigger and
 * clears it 0.2 s later. Shoot spawns one Bullet at ShootPoint.
 */
using DG.Tweening;
using UnityEngine;

namespace Enemy.Bosses.diablo.Things
{
    public class Amplifier : MonoBehaviour
    {
        public Animator Animator;
        public GameObject Bullet;
        public GameObject ShootPoint;
        
        public void ShootStart()
        { 
            Animator.SetTrigger("Active"); 
            DOTween.Sequence().SetAutoKill(true)
                .SetDelay(0.2f)
                .OnComplete(() =>
                {
                    // A trigger not consumed within 0.2 s is discarded, so it cannot fire later by
                    // surprise.
                    Animator.ResetTrigger("Active");
                });
        }
        
        public void Shoot()
        {       
            Instantiate(Bullet, ShootPoint.transform.position, Quaternion.identity);
        }
    }
}
