/*
 * Projectile tests. Shot makes a 0.5 trigger with a gravity-free Rigidbody2D and an optional
 * horizontal speed. This file's Crate makes a solid BlastedObject whose tag sets its role,
 * Destroyable by default or Bulletproof as a wall. Shots, walls and crates sit on separate rows of
 * y, so each shot meets only its own target.
 */
using Assets.Scripts.Enums;
using Assets.Scripts.Things;
using Assets.Scripts.Things.Blaster;
using Player;
using Things;
using Things.Bullets;
using UnityEngine;
using Xunit;

namespace Game.Tests.Things
{
    public class T06Projectiles : ThingsTest
    {
        static T Shot<T>(float x, float y, float vx = 0) where T : Component
        {
            var s = Thing<T>(x, y, 0.5f);
            var rb = s.gameObject.AddComponent<Rigidbody2D>();
            rb.gravityScale = 0;
            rb.velocity = new Vector2(vx, 0);
            return s;
        }

        /// <summary>
        /// Shadows the base Crate: this one is a BlastedObject prop, not an untagged enemy.
        /// </summary>
        static BlastedObject Crate(float x, float y, string tag = "Destroyable")
        {
            var c = Thing<BlastedObject>(x, y, 1, false);
            c.tag = tag;
            return c;
        }

        [Fact]
        public void T6_enemy_shots_fly_at_the_hero_and_stop_on_walls_crates_or_after_15()
        {
            var hero = Hero();
            var aimed = Shot<EnemyShoot>(5, 0);
            var wall = Crate(-6, 5, "Bulletproof");
            var walled = Shot<EnemyShoot>(-3, 5);
            walled.FixedDirection = true;
            walled.direction = -1;
            var crate = Crate(6, -5);
            var crated = Shot<EnemyShoot>(-3, -5);
            var pellet = Shot<EnemyShotgunShoot>(-20, 10);
            EngineLoop.Frame();
            // After one frame, enemy shots fly along x toward the hero: speed -45 from x 5, and 45
            // from x -3; walled, with FixedDirection and direction -1, is expected to end at the
            // wall at x -6.
            Assert.Equal(-45, aimed.GetComponent<Rigidbody2D>().velocity.x);
            Assert.Equal(45, crated.GetComponent<Rigidbody2D>().velocity.x);
            EngineLoop.Frames(12);
            // After 12 more frames the hero has lost 2, the Destroyable crate is at 25 and the
            // Bulletproof wall keeps 30; the shotgun pellet lasts up to 8 frames longer.
            Assert.True(aimed == null && walled == null && crated == null);
            Assert.Equal(98, hero.Left);
            Assert.Equal(25, crate.Left);
            Assert.Equal(30, wall.Left);
            Assert.True(pellet != null);
            EngineLoop.Frames(8);
            Assert.True(pellet == null);
        }

        [Fact]
        public void T6_blaster_bolts_ricochet_off_walls_spare_dead_crates_and_hero_pellets_end_15_from_him()
        {
            var hero = Hero();
            var aim = hero.gameObject.AddComponent<HeroController>();
            aim.enabled = false;
            // The controller is disabled but aims Right, and the ShotgunShoot pellet at (1, 3)
            // follows that with speed 45.
            aim.AimDirection = AimDirection.Right;
            var pellet = Shot<ShotgunShoot>(1, 3);
            Crate(-6, 0, "Bulletproof");
            var bolt = Shot<BlasterBullet>(-3, 0, -20);
            // The spark starts inactive with a Ricochet; after the bolt hits the Bulletproof block
            // at x -6, the spark is expected to be active and detached, then gone 0.5 s later.
            var spark = Child(bolt.gameObject, "spark");
            spark.SetActive(false);
            spark.AddComponent<Ricochet>();
            var crate = Crate(0, 6);
            var spent = Shot<BlasterBullet>(-3, 6, 20);
            var hit = Shot<BlasterBullet>(3, 0, -20);
            var lost = Shot<BlasterBullet>(3, -6, 1);
            EngineLoop.Frame();
            // Kills the crate before the bolt at (-3, 6) reaches it; the crate stays at 0.
            crate.TakeDamage(30, DeathType.NotSet);
            EngineLoop.Frames(9);
            Assert.True(bolt == null && spent == null && hit == null);
            Assert.True(spark.activeSelf && spark.transform.parent == null);
            // The bolt from x 3 hits the hero for 5; the bolt at speed 1 outlives 0.5 s and is
            // gone within 2 s.
            Assert.Equal(95, hero.Left);
            Assert.Equal(0, crate.Left);
            Assert.Equal(45, pellet.GetComponent<Rigidbody2D>().velocity.x);
            EngineLoop.RunFor(0.5f);
            Assert.True(spark == null && pellet == null);
            Assert.True(lost != null);
            EngineLoop.RunFor(1.5f);
            Assert.True(lost == null);
        }
    }
}
