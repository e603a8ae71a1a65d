/*
 * Relays a method call to the BossStayBlaster on this object or a parent, making it fire
 * ShootMany.
 */
using Assets.Scripts.Enemy.Shoots.FireArm;
using UnityEngine;

namespace Assets.Scripts.Enemy.Bosses.superman.AnimatorEvents
{
    public class BossStayShootEvents : MonoBehaviour
    {
        private void superman_shoot_staying_start()
        {
            GetComponentInParent<BossStayBlaster>().ShootMany();
        }
    }
}
