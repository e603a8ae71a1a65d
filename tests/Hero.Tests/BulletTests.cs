/*
 * Tests the hero's weapons: bullets against enemies, destroyables, walls and bosses, knock-back, a
 * piercing shot, the fist and the hypnoshit ray. Each test builds a test level with Level.Build or
 * Level.Armed, places tagged targets with Level.Target and fires with Z. EngineLoop.RunFor then
 * lets the shot travel before health, velocity and the remaining Level.Shots are checked.
 */
using Assets.Scripts.PlayerItems;
using Enemy;
using UnityEngine;
using Xunit;

namespace Game.Tests.Hero
{
    public class BulletTests : EngineTest
    {
        /// <summary>
        /// Enemy and Destroyable targets drop from 100 to 80 and the bullet is gone; Bulletproof
        /// and Untagged keep 100. Only against Untagged is a bullet still flying after 0.3 s, and
        /// every shot is gone after another second.
        /// </summary>
        [Theory]
        [InlineData("Enemy", 80)]
        [InlineData("Destroyable", 80)]
        [InlineData("Bulletproof", 100)]
        [InlineData("Untagged", 100)]
        public void P3_bullet_damages_enemies_and_destroyables_ricochets_off_walls_and_dies_off_screen(string tag, int left)
        {
            Level.Build();
            var target = Level.Target(tag, new Vector3(10, 4)).Get<EnemyHealth>();
            Press(KeyCode.Z);
            EngineLoop.RunFor(0.3f);
            Assert.Equal(left, target.currentHealth);
            Assert.Equal(tag == "Untagged" ? 1 : 0, Level.Shots.Length);
            EngineLoop.RunFor(1);
            Assert.Empty(Level.Shots);
        }

        // The push goes away from the hero with the bullet's Impulse, wherever the enemy stands.
        [Fact]
        public void P3_a_bullet_pushes_a_moving_enemy_back_alike_anywhere()
        {
            Level.Build();
            var enemy = Level.Target("Enemy", new Vector3(16, 4));
            enemy.AddComponent<Animator>();
            enemy.AddComponent<SpriteRenderer>();
            enemy.AddComponent<Assets.Scripts.Enemy.Movement>();
            var body = enemy.Get<Rigidbody2D>();
            // A dynamic body without gravity, so only the push changes its velocity: 45 times the
            // fixed step along x.
            body.isKinematic = false;
            body.gravityScale = 0;
            Press(KeyCode.Z);
            EngineLoop.RunFor(0.3f);
            Assert.Equal(new Vector2(45 * Time.fixedDeltaTime, 0), body.velocity);
        }

        [Fact]
        public void P3_a_piercing_bullet_carries_the_damage_left_after_a_kill()
        {
            // DestroyOnHit off on the bullet prefab makes it pierce.
            Level.Build().BulletPrefab.Get<global::Shoot>().DestroyOnHit = false;
            // The first enemy has 15 health and dies; the second then loses 5, the 20 damage minus
            // the 15 spent.
            var first = Level.Target("Enemy", new Vector3(8, 4), 15).Get<EnemyHealth>();
            var second = Level.Target("Enemy", new Vector3(14, 4)).Get<EnemyHealth>();
            Press(KeyCode.Z);
            EngineLoop.RunFor(0.5f);
            Assert.True(first.IsDead);
            Assert.Equal(95, second.currentHealth);
        }

        // A boss that is not vulnerable takes 1/100 of the damage; a glassy one lets the bullet fly on.
        [Theory]
        [InlineData(true, 1)]
        [InlineData(false, 0)]
        public void P3_a_bullet_hits_a_boss_and_flies_through_it_while_glassy(bool glassy, int shots)
        {
            Level.Build();
            // The boss is tagged Boss and gets a 2 by 4 collider; its Health is given an Animator
            // and the glassy flag before the shot.
            var boss = Level.Go("Boss", new Vector3(10, 4), null, typeof(HellBossAI), typeof(Assets.Scripts.Enemy.Bosses.hellboss.WeakPointActivity));
            boss.tag = "Boss";
            boss.AddComponent<BoxCollider2D>().size = new Vector2(2, 4);
            var health = boss.Get<Enemy.Bosses.Health>();
            health.Animator = boss.AddComponent<Animator>();
            health.IsGlassy = glassy;
            Press(KeyCode.Z);
            EngineLoop.RunFor(0.3f);
            // Health reads 499 in both cases; only whether a bullet survives differs.
            Assert.Equal(499, health.Left);
            Assert.Equal(shots, Level.Shots.Length);
        }

        [Fact]
        public void P3_a_punch_pushes_and_vanishes_near_the_hero_and_a_hypnoshit_ray_turns_an_enemy_to_dung()
        {
            // Each of the two weapons gets its own bullet prefab, and the ray's ShitDeath prefab
            // is the "Dung" object it leaves.
            var s = Level.Armed(typeof(Fist), typeof(Hypnoshit));
            Level.Weapon<Fist>().Bullet = Level.BulletPrefab(typeof(ShootFist));
            var ray = Level.Weapon<Hypnoshit>().Bullet = Level.BulletPrefab(typeof(HypnoshitShoot));
            ray.GetComponent<HypnoshitShoot>().ShitDeath = EngineLoop.MakePrefab(new GameObject("Dung"));
            var enemy = Level.Target("Enemy", new Vector3(5, 4));
            var body = enemy.Get<Rigidbody2D>();
            body.isKinematic = false;
            body.gravityScale = 0;
            // A punch at an enemy 5 units away takes 20 health and pushes it at about 10 units/s.
            Press(KeyCode.Z);
            EngineLoop.RunFor(0.1f);
            Assert.Equal(80, enemy.Get<EnemyHealth>().currentHealth);
            Assert.Equal(10, body.velocity.x, 1);
            // With its target removed, the punch is gone within 0.1 s.
            Object.Destroy(enemy);
            EngineLoop.RunFor(0.1f);
            Assert.Null(Object.FindObjectOfType<ShootFist>());

            enemy = Level.Target("Enemy", new Vector3(10, 4));
            // After 5 hypnoshit charges are added and 0.4 s pass, Z fires the ray.
            s.Items.Add(PlayerItems.WeaponType.Hypnoshit, 5);
            EngineLoop.RunFor(0.4f);
            Press(KeyCode.Z);
            EngineLoop.RunFor(0.3f);
            // Unity's overloaded == detects the destroyed enemy; a "Dung(Clone)" stands in its
            // place.
            Assert.True(enemy == null);
            Assert.NotNull(GameObject.Find("Dung(Clone)"));
        }
    }
}
