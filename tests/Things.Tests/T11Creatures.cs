/*
 * Falling-creature tests. Creature makes a trigger with a gravity Rigidbody2D and an Animator, and
 * Dead reads the Animator's Dead bool. Fish and pandas either hit the hero at the origin, land on
 * Ground on the Main layer, or fall through empty space, and the tests time when each dies and
 * when it is destroyed.
 */
using Assets.Scripts.Things;
using UnityEngine;
using Xunit;

namespace Game.Tests.Things
{
    public class T11Creatures : ThingsTest
    {
        static T Creature<T>(float x, float y) where T : Component
        {
            var c = Thing<T>(x, y);
            c.gameObject.AddComponent<Rigidbody2D>();
            Anim(c.gameObject);
            return c;
        }

        static bool Dead(Component c) => c.GetComponent<Animator>().GetBool("Dead");

        [Fact]
        public void T11_fish_knocks_the_hero_down_once_and_dies_on_main_ground_or_after_2s()
        {
            var hero = Hero();
            Ground(10, -3, 4);
            var dog = Foe(20, -1);
            // A kinematic enemy at (20, -1) lies below the passing fish, which is not expected to
            // die on it.
            dog.GetComponent<Rigidbody2D>().isKinematic = true;
            var onHero = Creature<FishScript>(0, 1.2f);
            var landed = Creature<FishScript>(10, 0);
            landed.ThrowAudio = Clip("throw");
            var lost = Creature<FishScript>(30, 0);
            var passing = Creature<FishScript>(20, 0);
            EngineLoop.RunFor(0.3f);
            // The fish above the hero costs 15 and sets FallDown; 0.7 s later he still has 85, so
            // it hit only once.
            Assert.Equal(85, hero.Left);
            Assert.True(hero.animator.GetBool("FallDown"));
            EngineLoop.RunFor(0.7f);
            Assert.Equal(85, hero.Left);
            // The fish that landed on the ground at x 10 is dead but still present and plays
            // ThrowAudio; it is destroyed within 1.1 s more, while the other two die by 2.1 s and
            // vanish 1 s later.
            Assert.True(Dead(landed) && landed != null);
            Assert.Equal(1, Playing(landed.ThrowAudio));
            Assert.False(Dead(passing) || Dead(lost));
            EngineLoop.RunFor(1.1f);
            Assert.True(landed == null);
            Assert.True(Dead(passing) && Dead(lost));
            EngineLoop.RunFor(1f);
            Assert.True(passing == null && lost == null);
        }

        [Fact]
        public void T11_panda_hurts_and_fells_the_hero_once_or_dies_a_second_after_landing()
        {
            var hero = Hero();
            var onHero = Creature<PandaDeath>(0, 1.2f);
            // Without gravity this panda stays on the hero, costing 20 and setting FallDown once.
            onHero.GetComponent<Rigidbody2D>().gravityScale = 0;
            var missed = Creature<PandaDeath>(30, 0);
            missed.TimeToDead = onHero.TimeToDead = 0.5f;
            Ground(30, -3.5f, 4);
            // TimeToDead is 0.5: onHero is dead by 1.1 s and gone by 1.7 s, while missed is
            // Grounded by 1.1 s, dead by 1.7 s and destroyed by 2.2 s.
            EngineLoop.RunFor(0.5f);
            Assert.Equal(80, hero.Left);
            Assert.True(hero.animator.GetBool("FallDown"));
            Assert.False(missed.GetComponent<Animator>().GetBool("Grounded")); // still falling
            EngineLoop.RunFor(0.6f);
            Assert.True(missed.GetComponent<Animator>().GetBool("Grounded"));
            Assert.True(Dead(onHero) && !Dead(missed));
            EngineLoop.RunFor(0.6f);
            Assert.True(Dead(missed) && onHero == null);
            EngineLoop.RunFor(0.5f);
            Assert.True(missed == null);
            Assert.Equal(80, hero.Left);
        }
    }
}
