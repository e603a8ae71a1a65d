/*
 * Two TouchAndBlast mines dealing 30 each, a at x 5 and b at x 8; a lists b as its SecondPart, and
 * only b has a barrel child as DestroyablePart. Each Mine gets a Blast trigger, the Flash prefab
 * as fire and its own transform as the flash point. The test checks that blowing a disarms b until
 * a respawn, and that b's own blast hides only its barrel.
 */
using Things.BlastedObjects;
using UnityEngine;
using Xunit;

namespace Game.Tests.Things
{
    public class T09TouchMine : ThingsTest
    {
        [Fact]
        public void T9_touch_mine_blasts_once_disarms_its_twin_and_rearms_whole_on_respawn()
        {
            var hero = Hero();
            var level = Level(hero);
            var fire = Prefab("Flash");
            TouchAndBlast Mine(float x)
            {
                var m = Thing<TouchAndBlast>(x, 0);
                m.Animator = Anim(m.gameObject, "Blast");
                m.Damage = 30;
                m.Fire = fire;
                m.FlashPosition = m.transform;
                m.SecondPart = new TouchAndBlast[0];
                return m;
            }
            var a = Mine(5);
            var b = Mine(8);
            b.DestroyablePart = Child(b.gameObject, "barrel");
            a.SecondPart = new[] { b };
            EngineLoop.Frame();

            // Stepping on a costs 30, hides a, sets Blast and spawns a Flash clone.
            MoveTo(hero, 5, 0);
            EngineLoop.Frame();
            Assert.Equal(70, hero.Left);
            Assert.False(a.gameObject.activeSelf);
            Assert.True(a.Animator.GetBool("Blast"));
            Assert.NotNull(GameObject.Find("Flash(Clone)"));
            // b, disarmed by a, does nothing and keeps its barrel, and the flash is gone after 0.6
            // s.
            MoveTo(hero, 8, 0);
            EngineLoop.RunFor(0.6f);
            Assert.Equal(70, hero.Left);
            Assert.True(b.DestroyablePart.activeSelf);
            Assert.Null(GameObject.Find("Flash(Clone)"));

            // The respawn reactivates a and re-enables both mines.
            level.RespawnPlayer();
            Assert.True(a.gameObject.activeSelf && a.Enabled && b.Enabled);
            EngineLoop.Frame();
            MoveTo(hero, 8, 0);
            EngineLoop.Frame();
            // Now b blasts: the hero is at 40 and the barrel is hidden, but b itself stays active;
            // the next respawn shows the barrel again.
            Assert.Equal(40, hero.Left);
            Assert.False(b.DestroyablePart.activeSelf);
            Assert.True(b.gameObject.activeSelf);
            level.RespawnPlayer();
            Assert.True(b.DestroyablePart.activeSelf);
        }
    }
}
