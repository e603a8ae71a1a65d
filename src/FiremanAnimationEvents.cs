/*
 * Animation event receivers that forward to parent components: attack start and stop toggle the
 * chasing state, and hit triggers the enemy attack.
 */
using UnityEngine;
using Assets.Scripts.Enemy.Fire;

public class FiremanAnimationEvents : MonoBehaviour
{
    void attack_start()
    {
        GetComponentInParent<Chasing>().SetStateAttack();
    }

    void attack_stop()
    {
        GetComponentInParent<Chasing>().SetStateChasing();
    }

    void hit()
    {
        this.GetComponentInParent<Enemy.EnemyAttack>().Hit();
    }
}
