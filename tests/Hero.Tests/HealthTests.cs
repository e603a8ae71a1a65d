/*
 * Checks the hero's health against the health bar's fill amount. Covered are tiny and normal hits,
 * fall damage with its short lock on movement, healing capped at full, death with a frozen hero
 * and a respawn that restores grenades but not ammo picked up during the level, and a death on the
 * flying level that reloads the scene but keeps kill statistics.
 */
using Assets.Scripts.PlayerItems;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests.Hero
{
    public class HealthTests : EngineTest
    {
        /// <summary>
        /// The health bar's fill, where 1 is full and 0.75 is 75 of 100.
        /// </summary>
        static float Bar => Object.FindObjectOfType<UI.heathbar>().fillAmmount;

        [Fact]
        public void P9_hits_falls_and_health_packs_move_the_health_bar()
        {
            var s = Level.Build();
            var h = s.HeroHealth;
            // A hit of 0.001 still leaves currentHealth reading exactly 100.
            h.TakeDamage(0.001f);
            Assert.Equal(100, h.currentHealth);
            h.TakeDamage(25);
            // A hit of 25 from 100 leaves three quarters of the bar.
            Assert.Equal(0.75f, Bar, 3);
            h.Falling();
            // Falling takes 15, from 75 down to 60.
            Assert.Equal(60, h.currentHealth);
            Assert.Equal(0.6f, Bar, 3);
            Input.SetKey(KeyCode.D, true);
            EngineLoop.RunFor(0.2f);
            // Right after a fall the hero cannot move: 0.2 s of holding D leaves x at 0.
            Assert.Equal(0f, s.Hero.transform.position.x, 2);
            h.Falling();
            // A second fall inside that window costs no more health.
            Assert.Equal(60, h.currentHealth);
            EngineLoop.RunFor(0.3f);
            // By 0.5 s after the first fall, control has come back.
            Assert.True(s.Hero.transform.position.x > 1);
            h.AddHealth(30);
            Assert.Equal(90, h.currentHealth);
            h.AddHealth(30);
            // 90 + 30 would pass 100, but the bar stops at full.
            Assert.Equal(1f, Bar);
        }

        [Fact]
        public void P9_death_freezes_the_hero_then_respawns_him_at_the_start_with_the_saved_weapons()
        {
            var s = Level.Build();
            var h = s.HeroHealth;
            var hero = s.Hero;
            // The shotgun ammo and the single grenade make it visible later that the respawn
            // discards them.
            s.Items.Add(PlayerItems.WeaponType.Shootgun, 5);
            s.HeroController.GrenadesLeft = 1;
            Input.SetKey(KeyCode.D, true);
            EngineLoop.RunFor(0.5f);
            h.TakeDamage(150);
            // The extra hit after a lethal one must not make a second death effect, as the Single
            // assertion checks.
            h.TakeDamage(10);
            Assert.True(h.IsDead);
            Assert.False(h.charObject.GetComponent<Renderer>().enabled);
            Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "DeathEffect(Clone)");
            var x = hero.transform.position.x;
            EngineLoop.RunFor(2.9f);
            // For 2.9 s after death the hero stays put even with D still held.
            Assert.Equal(x, hero.transform.position.x, 2);
            Input.SetKey(KeyCode.D, false);
            // D is released before the respawn, so the later position check is not spoiled by
            // movement.
            EngineLoop.RunFor(0.2f);
            Assert.False(h.IsDead);
            Assert.Equal(100, h.currentHealth);
            Assert.Equal(1f, Bar);
            Assert.True(h.charObject.GetComponent<Renderer>().enabled);
            Assert.Equal(0, hero.transform.position.x, 2);
            // Grenades are back at three, and the shotgun ammo given during the level is gone.
            Assert.Equal(3, s.HeroController.GrenadesLeft);
            Assert.Equal("3", GameObject.Find("GrenadesLeft").GetComponent<UnityEngine.UI.Text>().text);
            Assert.Equal(0, Level.Weapon<ShootGun>().Charge);
            // The weapon bar shows the infinity sign rather than a count.
            Assert.Equal("\u221E", s.WeaponBar.BulletsText.text);
            Input.SetKey(KeyCode.D, true);
            EngineLoop.RunFor(0.3f);
            // Control works again after the respawn.
            Assert.True(hero.transform.position.x > 1);
        }

        [Fact]
        public void P9_death_on_the_flying_level_reloads_the_scene()
        {
            var s = Level.Build(null, "level-flying");
            var hero = s.Hero;
            Assets.Scripts.Statistic.StatisticInfo.EnemyKills = 4;
            s.HeroHealth.TakeDamage(100);
            // After 4.1 s the scene has reloaded: the old hero is destroyed, yet EnemyKills still
            // reads 4.
            EngineLoop.RunFor(4.1f);
            Assert.Equal(4, Assets.Scripts.Statistic.StatisticInfo.EnemyKills);
            Assert.True(hero == null);
            Assert.Equal(100, s.HeroHealth.currentHealth);
            Assert.Equal("level-flying", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        }
    }
}
