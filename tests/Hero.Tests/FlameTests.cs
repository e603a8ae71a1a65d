using Assets.Scripts.PlayerItems;
using Enemy;
using UnityEngine;
using Xunit;

namespace Game.Tests.Hero
{
    public class FlameTests : EngineTest
    {
        [Fact]
        public void P5_flamethrower_burns_what_its_growing_flame_reaches_and_spends_a_charge_a_second()
        {
            Level.Build(false, typeof(FireGun));
            var near = Level.Target("Enemy", new Vector3(6, 2)).Get<EnemyHealth>();
            var far = Level.Target("Enemy", new Vector3(15, 2)).Get<EnemyHealth>();
            var prop = Level.Target("Untagged", new Vector3(5, 2)).Get<EnemyHealth>();
            var fireDeath = near.FireDeathEffect = EngineLoop.MakePrefab(new GameObject("FireDeath"));
            var right = GameObject.FindGameObjectWithTag("flameParticle").GetComponent<ParticleSystem>();
            Input.SetKey(KeyCode.Z, true);
            EngineLoop.RunFor(0.26f);
            Assert.True(right.isPlaying);
            Assert.True(near.IsDead);
            Assert.NotNull(GameObject.Find("FireDeath(Clone)"));
            Assert.Equal(100, far.currentHealth);
            EngineLoop.RunFor(0.2f);
            Assert.True(far.currentHealth < 100);
            Assert.Equal(100, prop.currentHealth);
            EngineLoop.RunFor(0.56f);
            Assert.Equal(299, Level.Weapon<FireGun>().Charge);
            Assert.Equal("299", Level.Bullets.text);
            Input.SetKey(KeyCode.Z, false);
            EngineLoop.Frame();
            Assert.False(right.isPlaying);
            Assert.False(Level.Hero.GetComponent<PlayerShoot>().FlamegunArea.activeSelf);
        }
    }
}
