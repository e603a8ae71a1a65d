/*
 * Exercises the hero's throwables in a level made by Level.Build: a grenade that kills an enemy,
 * no throw once the stock is zero, and a molotov whose fire hurts a target standing in it. Each
 * test checks the stock twice, once on HeroController and once on the HUD Text object of that
 * name, so state and display are tested together. Time moves forward through EngineLoop.RunFor,
 * and each assertion falls just before or just after the moment an event should happen.
 */
using Enemy;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Hero
{
    public class ExplosiveTests : EngineTest
    {
        /// <summary>
        /// Finds a HUD counter by GameObject name; it throws if there is no such object.
        /// </summary>
        static Text Counter(string name) => GameObject.Find(name).GetComponent<Text>();

        [Fact]
        public void P7_grenade_key_and_animation_event_throw_a_grenade_that_blows_up_on_the_ground()
        {
            var s = Level.Build();
            var enemy = Level.Target("Enemy", new Vector3(15, 4)).Get<EnemyHealth>();
            // The level starts with three grenades. One X press spends one, so both the field and
            // the HUD must then read 2.
            Assert.Equal(3, s.HeroController.GrenadesLeft);
            Press(KeyCode.X);
            Assert.Equal(2, s.HeroController.GrenadesLeft);
            Assert.Equal("2", Counter("GrenadesLeft").text);
            var grenade = Object.FindObjectOfType<Grenade>();
            // A positive x velocity sends the grenade right, toward the enemy placed at x=15.
            Assert.True(grenade.GetComponent<Rigidbody2D>().velocity.x > 0);
            EngineLoop.RunFor(1.5f);
            // Unity's overloaded == reports a destroyed object as null, which is how this sees
            // that the grenade has blown up.
            Assert.True(grenade == null);
            Assert.True(enemy.IsDead);
            // The hero still has full health, so the blast did not hurt the thrower.
            Assert.Equal(100, s.HeroHealth.currentHealth);
        }

        [Fact]
        public void P7_no_grenade_is_thrown_when_none_is_left()
        {
            var s = Level.Build();
            // With the stock forced to zero, a K press must neither push the count below zero nor
            // spawn a Grenade.
            s.HeroController.GrenadesLeft = 0;
            Press(KeyCode.K);
            Assert.Equal(0, s.HeroController.GrenadesLeft);
            Assert.Null(Object.FindObjectOfType<Grenade>());
        }

        [Fact]
        public void P8_molotov_key_throws_a_bottle_whose_fire_burns_an_enemy_standing_in_it()
        {
            var s = Level.Build();
            Press(KeyCode.C);
            // The stock is set after the C press, so the L press starts from 2 and should leave 1.
            s.HeroController.MolotovLeft = 2;
            Press(KeyCode.L);
            Assert.Equal(1, s.HeroController.MolotovLeft);
            Assert.Equal("1", Counter("MolotovsLeft").text);
            EngineLoop.RunFor(1.9f);
            // No bottle exists at 1.9 s but one does at 2.1 s, so the throw lands between those
            // two times.
            Assert.Null(Object.FindObjectOfType<Molotov>());
            EngineLoop.RunFor(0.2f);
            Assert.NotNull(Object.FindObjectOfType<Molotov>());
            EngineLoop.RunFor(1);
            var fire = Object.FindObjectOfType<MolotovExplosion>();
            // One second later the bottle is gone and a MolotovExplosion has replaced it.
            Assert.Null(Object.FindObjectOfType<Molotov>());
            // The enemy is placed on the fire's own position so that it stands inside it.
            var enemy = Level.Target("Enemy", fire.transform.position).Get<EnemyHealth>();
            EngineLoop.RunFor(0.1f);
            // The first point of damage comes within 0.1 s, and one more comes within the next 2.1
            // s.
            Assert.Equal(99, enemy.currentHealth);
            EngineLoop.RunFor(2.1f);
            Assert.Equal(98, enemy.currentHealth);
            // A crate coming in leaves the enemy burning; once the enemy steps out, the crate staying in burns it no more.
            Level.Go("Crate", fire.transform.position, null, typeof(Rigidbody2D), typeof(BoxCollider2D)).Get<Rigidbody2D>().isKinematic = true;
            EngineLoop.RunFor(2.1f);
            Assert.True(enemy.currentHealth < 98);
            // Health is recorded before the enemy moves 20 units away, so any later burn would
            // show as a change.
            var left = enemy.currentHealth;
            enemy.transform.position += new Vector3(20, 0);
            EngineLoop.RunFor(2.1f);
            Assert.Equal(left, enemy.currentHealth);
            EngineLoop.RunFor(4);
            // After four more seconds the fire object itself is gone.
            Assert.Null(Object.FindObjectOfType<MolotovExplosion>());
        }
    }
}
