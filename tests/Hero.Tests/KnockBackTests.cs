/*
 * Checks BackAfterShot. A body with gravity off moves at a set speed, a bullet trigger overlaps
 * it, and after two frames its x velocity is compared. The rows show a PlayerBullet sending a body
 * on the left (x=-5) to about -5.02 and one on the right (x=5) to about 4.98, so it is pushed away
 * from the hero. An EnemyBullet leaves the velocity at 1.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests.Hero
{
    public class KnockBackTests : EngineTest
    {
        [Theory]
        [InlineData("PlayerBullet", -5f, 1f, -5.02f)]
        [InlineData("PlayerBullet", 5f, -1f, 4.98f)]
        [InlineData("EnemyBullet", -5f, 1f, 1f)]
        public void P11_a_hero_bullet_pushes_a_moving_body_away_from_the_hero(string tag, float x, float vx, float expected)
        {
            // The hero sits at the origin, and the push direction is measured from here.
            Make("Hero").tag = "Player";
            var body = Make("Enemy", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(BackAfterShot));
            body.transform.position = new Vector3(x, 0);
            var rb = body.GetComponent<Rigidbody2D>();
            // Gravity is off so that only the knock-back can change the velocity.
            rb.gravityScale = 0;
            rb.velocity = new Vector2(vx, 0);
            var bullet = Make("Bullet", typeof(BoxCollider2D));
            bullet.tag = tag;
            bullet.GetComponent<BoxCollider2D>().isTrigger = true;
            // The bullet is placed on the body so the two triggers overlap on the first physics
            // step.
            bullet.transform.position = body.transform.position;
            EngineLoop.Frames(2);
            Assert.Equal(expected, rb.velocity.x, 2);
        }
    }
}
