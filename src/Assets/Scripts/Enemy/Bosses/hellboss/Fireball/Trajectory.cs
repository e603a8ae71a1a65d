/*
 * Pairs a start point, this object, with a target object PointTo; AttackActivator aims a bullet
 * along the pair.
 */
using UnityEngine;

namespace Assets.Scripts.Enemy.Bosses.hellboss.Fireball
{
    public class Trajectory : MonoBehaviour
    {
        public GameObject PointTo;
        public GameObject PointFrom => gameObject;
    }
}
