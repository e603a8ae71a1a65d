/*
 * Fires one bullet per trajectory. Each copy spawns at its trajectory's position and gets a
 * Rigidbody2D velocity of speed along the normalized direction to that trajectory's PointTo.
 */
using UnityEngine;

namespace Assets.Scripts.Enemy.Bosses.hellboss.Fireball
{
    public class AttackActivator : MonoBehaviour
    {
        internal void Execute(Trajectory[] trajectories, GameObject bullet, int speed)
        {
            foreach (var trajectory in trajectories)
            {
                var pointTo = trajectory.GetComponent<Trajectory>().PointTo;
                // Projected to 2D, so z offsets are dropped. From (0,0) to (3,4) the direction is
                // (0.6,0.8), which with speed 10 gives velocity (6,8).
                var direction = (Vector2) (pointTo.transform.position - trajectory.transform.position);
                direction.Normalize();
                var rotation = Quaternion.LookRotation(direction, trajectory.transform.position.normalized);
                rotation.w = 0;
                rotation.z = 0;

                var fireball = Instantiate(bullet, trajectory.gameObject.transform.position,
                    rotation);

                fireball.GetComponent<Rigidbody2D>().velocity =
                    direction * speed;
            }
        }
    }
}
