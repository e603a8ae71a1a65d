/*
 * Hazard tests. Fire is a solid box at the origin, checked over 1.1 seconds. The volcano is a size
 * 2 trigger at the origin with demage 10 and a lava child, and two press kill zones sit at x 20
 * and x 30, the second on an inverted Inverting object.
 */
using Assets.Scripts.Things;
using Assets.Scripts.Things.Press;
using UnityEngine;
using Xunit;

namespace Game.Tests.Things
{
    public class T07Hazards : ThingsTest
    {
        [Fact]
        public void T7_fire_burns_tagged_bodies_in_range_every_half_second()
        {
            var fire = Thing<Fire>(0, 0, 1, false);
            var hero = Hero(1.5f, 0);
            var crate = Crate(-1.5f, 0);
            var far = Foe(-4, 0, "Far");
            EngineLoop.RunFor(1.1f);
            // Only the tagged hero at 1.5 loses health, 20 in 1.1 s; the untagged crate at the
            // same distance and the foe at 4 keep 100.
            Assert.Equal(80, hero.Left);
            Assert.Equal(100, crate.Left);
            Assert.Equal(100, far.Left);
        }

        [Fact]
        public void T7_volcano_hurts_only_while_erupting_and_press_crushes_only_the_hero()
        {
            var volcano = Thing<Volcano>(0, 0, 2);
            volcano.isShapeVolcano = true;
            volcano.demage = 10;
            Child(volcano.gameObject, "lava", typeof(ParticleSystem));
            var hero = Hero();
            var foe = Foe(10, 0);
            var press = Thing<PressKillzone>(20, 0, 1, false);
            var pressB = Thing<Inverting>(30, 0, 1, false);
            pressB.Animator = pressB.GetComponent<Animator>();
            pressB.IsInverted = true;
            pressB.gameObject.AddComponent<PressKillzone>();
            // For 1.9 s the volcano does no harm and the hero keeps 100; Inverting with IsInverted
            // sets isInvert.
            EngineLoop.RunFor(1.9f);
            Assert.Equal(100, hero.Left);
            Assert.True(pressB.Animator.GetBool("isInvert"));

            // In the next second it erupts: the hero lands between 70 and 90, and a foe moved in
            // loses 10 in one frame.
            EngineLoop.RunFor(1f);
            Assert.InRange(hero.Left, 70, 90);
            MoveTo(foe, 0, 0);
            EngineLoop.Frame();
            Assert.Equal(90, foe.Left);
            // The foe is put on the inverted press, which spares it; from 3.1 to 4.1 s the hero's
            // Left does not change.
            MoveTo(foe, 30, 0.5f);
            EngineLoop.RunFor(1.2f);
            var left = hero.Left;
            EngineLoop.RunFor(1f);
            Assert.Equal(left, hero.Left);

            EngineLoop.Frame();
            Assert.Equal(90, foe.Left);
            // Moving the first press onto the hero kills him within one frame.
            MoveTo(press, 0, 0.9f);
            EngineLoop.Frame();
            Assert.True(hero.IsDead);
        }
    }
}
