/*
 * A plane with TimeToRepeat 1 stays inactive for 11 seconds while the hero is at x 100, and it
 * turns Active once he is at (0, -10). Bombs are triggers at y 3 with a gravity Rigidbody2D, so
 * they fall: one onto the hero, one beside him near an object tagged ememy, and one is told to
 * CreateFire.
 */
using Assets.Scripts.Things;
using UnityEngine;
using Xunit;

namespace Game.Tests.Things
{
    public class T05Plane : ThingsTest
    {
        [Fact]
        public void T5_plane_attacks_only_near_the_hero_and_its_bombs_hurt_him_burn_or_leave_the_view()
        {
            Cam();
            var plane = Make("Plane").AddComponent<Plane>();
            plane.Animator = Anim(plane.gameObject, "Active");
            plane.TimeToRepeat = 1;
            var hero = Hero(100, 0);
            EngineLoop.RunFor(11f);
            Assert.False(plane.Animator.GetBool("Active"));
            MoveTo(hero, 0, -10);
            EngineLoop.Frame();
            Assert.True(plane.Animator.GetBool("Active"));

            var fire = Prefab("Fire");
            GameObject Bomb(float x)
            {
                var b = Thing<BombScript>(x, 3);
                b.Fire = fire;
                b.gameObject.AddComponent<Rigidbody2D>();
                b.gameObject.AddComponent<SpriteRenderer>();
                return b.gameObject;
            }
            MoveTo(hero, 0, 0);
            var hit = Bomb(0);
            var miss = Bomb(2);
            var dog = Make("Dog", typeof(BoxCollider2D));
            dog.tag = "ememy";
            MoveTo(dog.transform, 2, 0);
            var burn = Bomb(-2);
            EngineLoop.Frame();
            // SendMessage calls CreateFire on the bomb; it is gone the next frame and leaves a
            // Fire clone that disappears within a second.
            burn.SendMessage("CreateFire");
            EngineLoop.Frame();
            Assert.True(burn == null);
            var flash = GameObject.Find("Fire(Clone)");
            Assert.NotNull(flash);
            EngineLoop.RunFor(1f);
            // The bomb at x 0 hits the hero for 10, and the one at x 2 outlasts the first second
            // and is removed during the next.
            Assert.True(hit == null);
            Assert.Equal(90, hero.Left);
            Assert.True(miss != null && flash == null);
            EngineLoop.RunFor(1f);
            Assert.True(miss == null);
        }
    }
}
