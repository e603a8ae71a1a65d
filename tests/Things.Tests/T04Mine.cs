/*
 * An enemy pushed right at 5 units per second walks onto a GroundBombScript, which spawns the
 * MineBlast Explosion prefab with MaxDamage 20. The loop runs at most 100 frames and stops as soon
 * as the mine is destroyed.
 */
using Assets.Scripts.Things;
using UnityEngine;
using Xunit;

namespace Game.Tests.Things
{
    public class T04Mine : ThingsTest
    {
        [Fact]
        public void T4_mine_blows_when_an_enemy_steps_on_it_hurting_all_within_7_but_not_for_a_crate()
        {
            var fx = Prefab("MineBlast", typeof(Explosion)).GetComponent<Explosion>();
            fx.explosiveType = ExplosiveTypes.Grenade;
            fx.MaxDamage = 20;
            fx.IgnoreHero = true;
            var mine = Thing<GroundBombScript>();
            mine.Explosion = fx;
            var crate = Crate(0, 0);
            var hero = Hero(6, 0);
            var foe = Foe(-3, 0);
            EngineLoop.Frame();
            Assert.True(mine != null);

            foe.GetComponent<Rigidbody2D>().velocity = new Vector2(5, 0);
            for (var i = 0; i < 100 && mine != null; i++) EngineLoop.Frame();
            Assert.True(mine == null);
            // The foe and the hero at x 6 both lose 20, while the untagged crate sitting on the
            // mine is untouched.
            Assert.Equal(80, foe.Left);
            Assert.Equal(80, hero.Left);
            Assert.Equal(100, crate.Left);
            var blast = Object.FindObjectOfType<Explosion>();
            // The blast instance sits at y -2.5 and is gone within 0.6 seconds.
            Assert.Equal(-2.5f, blast.transform.position.y);
            EngineLoop.RunFor(0.6f);
            Assert.True(blast == null);
        }
    }
}
