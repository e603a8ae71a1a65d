/*
 * Checks two area effects against the same targets: Explosion.Execute with radius 5 and
 * ExplosionNew.Activate, each with MaxDamage 30. foe carries a second BoxCollider2D, twin is a
 * second object under the same name, and boss keeps its health on the parent while its collider
 * child is tagged Boss. The untagged crate and the far foe must stay at 100.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using Things.Effects;
using UnityEngine;
using Xunit;

namespace Game.Tests.Things
{
    public class T03AreaDamage : ThingsTest
    {
        [Fact]
        public void T3_blasts_hit_each_tagged_body_in_radius_once_twins_too_and_skip_the_dead()
        {
            var cam = Cam(typeof(ProCamera2DShake));
            var hero = Hero(1, 0);
            hero.currentHealth = 30;
            var foe = Foe(-2, 0);
            foe.gameObject.AddComponent<BoxCollider2D>();
            var twin = Foe(-1, -1.5f); // a second copy, under the same name
            var boss = Make("Boss").AddComponent<Enemy.EnemyHealth>();
            Child(boss.gameObject, "bossBody", typeof(BoxCollider2D)).tag = "Boss";
            var crate = Crate(0, 2);
            var far = Foe(9, 0, "Far");
            var blast = Make("Blast").AddComponent<Explosion>();
            blast.MaxDamage = 30;
            blast.IgnoreHero = true;
            var mine = Make("Mine").AddComponent<ExplosionNew>();
            mine.MaxDamage = 30;
            EngineLoop.Frame();

            // IgnoreHero spares the hero; foe, twin and boss each lose 30 once, so foe's second
            // collider adds no extra hit.
            blast.Execute(blast.gameObject, Vector3.zero, 5f);
            Assert.Equal(30, hero.Left);
            Assert.Equal(70, foe.Left);
            Assert.Equal(70, twin.Left);
            Assert.Equal(70, boss.Left);
            Assert.Equal(100, crate.Left);
            Assert.Equal(100, far.Left);
            EngineLoop.Frame();
            Assert.NotEqual(new Vector3(0, 0, -10), cam.transform.position);

            // The hero, at 30, dies from this blast, and foe and twin drop to 40.
            mine.Activate();
            Assert.True(hero.IsDead);
            Assert.Equal(40, foe.Left);
            Assert.Equal(40, twin.Left);
            Assert.Equal(70, boss.Left); // only the collider's own object is asked for health

            blast.IgnoreHero = false;
            // With IgnoreHero off, the dead hero stays at 0 and is not hit again, while foe and
            // twin reach 10.
            blast.Execute(blast.gameObject, Vector3.zero, 5f);
            Assert.Equal(0, hero.Left);
            Assert.Equal(10, foe.Left);
            Assert.Equal(10, twin.Left);
        }
    }
}
