/*
 * Drives a Hat enemy bound to a wave activator through one life and a player respawn. Rabbits
 * start spawning only once the hero reaches the wave, then come every 2 s. Killing the hat stops
 * the spawns but leaves the rabbits alive, and a respawn clears the rabbits, revives the hat and
 * waits for the hero to return.
 */
using System.Linq;
using Assets.Scripts.Enemy.Fire;
using Assets.Scripts.Things.EnemyGenerator;
using Enemy;
using UnityEngine;
using Xunit;

namespace Game.Tests.Things
{
    public class T12Hat : ThingsTest
    {
        /// <summary>
        /// Counts only instantiated copies, which carry Unity's (Clone) suffix, so the Rabbit
        /// template itself is never included.
        /// </summary>
        static Transform[] Rabbits() => Object.FindObjectsOfType<Transform>().Where(t => t.name == "Rabbit(Clone)").ToArray();

        [Fact]
        public void T12_hat_spawns_rabbits_every_2s_once_its_wave_starts_and_the_respawn_resets_it()
        {
            var hero = Hero();
            var level = Level(hero);
            var rabbit = Make("Rabbit", typeof(SpriteRenderer), typeof(EnemyHealth));
            rabbit.tag = "Enemy";
            rabbit.AddComponent<Chasing>().Animator = Anim(rabbit);
            var hat = Make("Hat", typeof(EnemyHealth)).AddComponent<Hat>();
            hat.tag = "Destroyable";
            hat.RabbitPrefab = EngineLoop.MakePrefab(rabbit);
            hat.Animator = Anim(hat.gameObject, "Attack");
            hat.attackSound = Clip();
            MoveTo(hat, 10, 0);
            var wave = Thing<RespawnPointsActivator>(5, 0, 2);
            wave.BindedPoints = new[] { hat };
            EngineLoop.RunFor(3f);
            Assert.Empty(Rabbits());

            MoveTo(hero, 5, 0);
            EngineLoop.Frame();
            Assert.True(hat.Animator.GetBool("Attack"));
            // 0.6 s covers the first spawn but not the 2 s interval, so exactly one rabbit exists;
            // it appears 3 units above the hat, which sits at (10, 0).
            EngineLoop.RunFor(0.6f);
            var first = Assert.Single(Rabbits());
            Assert.Equal(new Vector3(10, 3), first.position);
            Assert.Equal(180, first.eulerAngles.y, 3);
            Assert.Equal(1, Playing(hat.attackSound));
            EngineLoop.RunFor(2f);
            Assert.Equal(2, Rabbits().Length);

            hat.GetComponent<EnemyHealth>().TakeDamage(100);
            EngineLoop.RunFor(3f);
            Assert.False(hat.gameObject.activeSelf);
            Assert.Equal(2, Rabbits().Length);

            level.RespawnPlayer();
            EngineLoop.Frame();
            Assert.Empty(Rabbits());
            Assert.False(hat.GetComponent<EnemyHealth>().IsDead);
            MoveTo(hero, 5, 0);
            // A single rabbit 0.6 s after the hero re-enters shows that the spawn timer restarted
            // with the new life.
            EngineLoop.RunFor(0.6f);
            Assert.Single(Rabbits());
        }
    }
}
