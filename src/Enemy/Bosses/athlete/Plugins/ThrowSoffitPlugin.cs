/*
 * Spawns the Throwable prefab at SoffitStartPoint and gives it an impulse toward a point 5 units
 * above the player, so the throw arcs.
 */
using Assets.Scripts.Enemy;
using DG.Tweening;
using UnityEngine;

namespace Enemy.Bosses.athlete.Plugins
{
    [RequireComponent(typeof(Rigidbody2D))]
    public class ThrowSoffitPlugin : BasePlugin
    {
        public static string ExtensionName = "Boss Soffit Plugin";
        public GameObject Throwable;
        public GameObject SoffitStartPoint;

        public override void Execute()
        {
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            var startPosition = SoffitStartPoint.transform.position;
            var endPosition = player.transform.position;

            var direction = (Vector2)(endPosition - transform.position);
            var rot = Quaternion.LookRotation(direction, transform.position);
            // Only the y component of the quaternion is kept.
            rot.w = 0;
            rot.z = 0;
            rot.x = 0;

            var soffit = Instantiate(Throwable, startPosition, rot);
            // Raised after the direction was taken, so it affects only the impulse. Example: an
            // offset of (10, 0) becomes (10, 5), times 2.2 gives an impulse of (22, 11).
            endPosition.y += 5;
            soffit.GetComponent<Rigidbody2D>().AddForce((endPosition - startPosition) * 2.2f, ForceMode2D.Impulse);
        }
    }
}
