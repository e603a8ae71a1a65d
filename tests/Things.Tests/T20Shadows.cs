/*
 * Two shadow tests. Hb2DShadow keeps its shadow on the ground under a foe and shrinks it with
 * height. After a long flight it takes the probe's lower reading, and it hides when the foe dies.
 * SimpleShadow lies just on a 3D box's top, but only within reach and only on its layer.
 * ShadowManager.ShadowOut shrinks the shadow to MinScale and then grows it back to MaxScale.
 */
using Assets.Scripts.Common.Shadow;
using UnityEngine;
using Xunit;

namespace Game.Tests.Things
{
    public class T20Shadows : ThingsTest
    {
        [Fact]
        public void T20_hb2d_shadow_stays_on_the_ground_under_a_jump_or_flight_shrinking_and_hides_on_death()
        {
            Ground(0, -0.5f, 100);
            var foe = Foe(0, 0.7f);
            var check = Child(foe.gameObject, "check");
            check.transform.localPosition = new Vector3(0, -0.6f);
            var shadow = Child(foe.gameObject, "shadow").AddComponent<Hb2DShadow>();
            shadow.groundCheck = check.transform;
            shadow.groundCheckOnFly = Child(foe.gameObject, "probe").transform;
            // The mask selects only the layer numbered Main.
            shadow.whatIsGround = 1 << Main;
            EngineLoop.Frames(3);
            Assert.Equal(0.5f, shadow.transform.position.y, 3);
            Assert.Equal(0.99f, shadow.transform.localScale.x, 3);

            MoveTo(foe, 3, 5.7f);
            EngineLoop.RunFor(0.3f);
            Assert.Equal(new Vector3(3, 0.5f), shadow.transform.position);
            // 5 units of height take 0.25 off the scale, from 0.99 to 0.74, while the shadow stays
            // on the ground at y 0.5.
            Assert.Equal(0.74f, shadow.transform.localScale.x, 3);
            MoveTo(foe, 3, 0.7f);
            EngineLoop.RunFor(1f);
            Assert.Equal(0.99f, shadow.transform.localScale.x, 3);
            MoveTo(foe, 3, 5.2f); // a long flight: the probe steps down to the ground
            EngineLoop.RunFor(3.5f);
            // The shadow goes down to y 0 here, and it returns to 0.5 one frame after landing.
            Assert.Equal(0, shadow.transform.position.y, 3);
            MoveTo(foe, 3, 0.7f);
            EngineLoop.Frame();
            Assert.Equal(0.5f, shadow.transform.position.y, 3);
            foe.TakeDamage(100);
            Assert.False(shadow.gameObject.activeSelf);
        }

        [Fact]
        public void T20_simple_shadow_lies_on_ground_within_reach_and_a_boss_shadow_shrinks_and_grows_back()
        {
            var ground = Make("Ground", typeof(BoxCollider));
            ground.GetComponent<BoxCollider>().size = new Vector3(10, 1, 10);
            ground.layer = Main;
            MoveTo(ground.transform, 0, -0.5f);
            var owner = Make("Owner");
            MoveTo(owner.transform, 1, 2);
            var shadow = Child(owner, "shadow", typeof(SpriteRenderer)).AddComponent<SimpleShadow>();
            shadow.shadowLayer = 1 << Main;
            EngineLoop.Frame();
            // The box centred at -0.5 with height 1 has its top at 0; the shadow sits 0.01 above
            // it, under the owner's x.
            Assert.Equal(0.01f, shadow.transform.position.y, 4);
            Assert.Equal(1, shadow.transform.position.x);
            Assert.True(shadow.GetComponent<Renderer>().enabled);
            MoveTo(owner.transform, 1, 5);
            EngineLoop.Frame();
            // At height 5 the ground is out of reach and the renderer is off; with the ground on
            // another layer it is off as well.
            Assert.False(shadow.GetComponent<Renderer>().enabled);
            ground.layer = EnemyLayer;
            MoveTo(owner.transform, 1, 2);
            EngineLoop.Frame();
            Assert.False(shadow.GetComponent<Renderer>().enabled);

            var boss = Make("BossShadow").AddComponent<ShadowManager>();
            boss.MinScale = 0.2f;
            boss.MaxScale = 1.5f;
            boss.ShadowOut(0.5f);
            EngineLoop.RunFor(0.5f);
            // Half a second reaches MinScale 0.2, and the next half second returns to MaxScale
            // 1.5.
            Assert.Equal(0.2f, boss.transform.localScale.x, 2);
            EngineLoop.RunFor(0.5f);
            Assert.Equal(1.5f, boss.transform.localScale.y, 2);
        }
    }
}
