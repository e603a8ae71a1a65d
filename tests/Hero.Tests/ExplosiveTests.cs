using Enemy;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Hero
{
    public class ExplosiveTests : EngineTest
    {
        static Text Counter(string name) => GameObject.Find(name).GetComponent<Text>();
        static GameObject Body => Level.Hero.transform.Find("Body").gameObject;

        [Fact]
        public void P7_grenade_key_and_animation_event_throw_a_grenade_that_blows_up_on_the_ground()
        {
            Level.Build();
            var enemy = Level.Target("Enemy", new Vector3(15, 2)).Get<EnemyHealth>();
            Assert.Equal(3, Level.Controller.GrenadesLeft);
            Press(KeyCode.X);
            Assert.Equal(2, Level.Controller.GrenadesLeft);
            Assert.Equal("2", Counter("GrenadesLeft").text);
            Assert.True(Body.GetComponent<Animator>().GetBool("Grenade"));
            Body.SendMessage("granade");
            var grenade = Object.FindObjectOfType<Grenade>();
            Assert.True(grenade.GetComponent<Rigidbody2D>().velocity.x > 0);
            EngineLoop.RunFor(1.5f);
            Assert.True(grenade == null);
            Assert.True(enemy.IsDead);
            Assert.Equal(100, Level.Hero.GetComponent<Player.PlayerHealth>().currentHealth);
        }

        [Fact]
        public void P7_no_grenade_is_thrown_when_none_is_left()
        {
            Level.Build();
            Level.Controller.GrenadesLeft = 0;
            Press(KeyCode.K);
            Assert.Equal(0, Level.Controller.GrenadesLeft);
            Assert.False(Body.GetComponent<Animator>().GetBool("Grenade"));
        }

        [Fact]
        public void P8_molotov_key_throws_a_bottle_whose_fire_burns_an_enemy_standing_in_it()
        {
            Level.Build();
            Press(KeyCode.C);
            Assert.False(Body.GetComponent<Animator>().GetBool("Molotov"));
            Level.Controller.MolotovLeft = 2;
            Press(KeyCode.L);
            Assert.Equal(1, Level.Controller.MolotovLeft);
            Assert.Equal("1", Counter("MolotovsLeft").text);
            Body.SendMessage("molotov");
            EngineLoop.RunFor(0.1f);
            Assert.Null(Object.FindObjectOfType<Molotov>());
            EngineLoop.RunFor(0.2f);
            Assert.NotNull(Object.FindObjectOfType<Molotov>());
            EngineLoop.RunFor(2);
            var fire = Object.FindObjectOfType<MolotovExplosion>();
            Assert.Null(Object.FindObjectOfType<Molotov>());
            var enemy = Level.Target("Enemy", fire.transform.position).Get<EnemyHealth>();
            EngineLoop.RunFor(0.1f);
            Assert.Equal(99, enemy.currentHealth);
            EngineLoop.RunFor(2.1f);
            Assert.Equal(98, enemy.currentHealth);
            EngineLoop.RunFor(8);
            Assert.Null(Object.FindObjectOfType<MolotovExplosion>());
        }
    }
}
