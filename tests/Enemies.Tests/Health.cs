/*
 * Covers enemy health and the wave spawners. The damage tests check difficulty scaling, the red
 * blink and its reset, a single kill count, where the death effect lands and removal off screen.
 * The wave tests build a level with camera rooms, UI counters and a GO image, walk the hero into a
 * room, clear its enemies and respawn him, so one wave is shown to run twice. Level and Point
 * supply the LevelManager and the respawn points both wave tests use.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Effects;
using Assets.Scripts.Enemy;
using Assets.Scripts.Statistic;
using Assets.Scripts.Things;
using Com.LuisPedroFonseca.ProCamera2D;
using Enemy;
using Manager;
using PlayerItems;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Enemies
{
    public class Health : EnemyTest
    {
        [Fact]
        public void E11_enemy_loses_health_scaled_by_difficulty_and_blinks()
        {
            Statistic.Statistic.Difficulty = DifficultyLevel.Easy;
            var e = Enemy(0, 0, typeof(EnemyHealth), typeof(SpineColorBlinker));
            var skeleton = Anim(e).gameObject.AddComponent<SkeletonAnimator>().Skeleton;
            e.SetActive(true);
            // A clone made after activation must keep its own white color when the original is
            // hit.
            var twin = Object.Instantiate(e).GetComponentInChildren<SkeletonAnimator>().Skeleton;
            var health = e.GetComponent<EnemyHealth>();
            health.TakeDamage(10);
            // On Easy a 10-point hit leaves 85, and the body is red for less than 0.2 s.
            Assert.Equal(85, health.currentHealth);
            Assert.True(Anim(e).GetBool("Damage"));
            Assert.Equal(Color.red, skeleton.Color);
            Assert.Equal(Color.white, twin.Color);
            EngineLoop.RunFor(0.2f);
            Assert.Equal(Color.white, skeleton.Color);
        }

        [Fact]
        public void E11_killed_enemy_counts_once_leaves_its_death_effect_and_a_seen_one_goes_20s_off_screen()
        {
            // The fire death effect is parented to this "board"-tagged object.
            new GameObject("Board") { tag = "board" };
            var cam = Cam(0);
            var e = Enemy(0, 0, typeof(EnemyHealth));
            var health = e.GetComponent<EnemyHealth>();
            health.DeathEffect = Prefab("Smoke");
            health.FireDeathEffect = Prefab("Flames");
            e.SetActive(true);
            health.TakeDamage(60);
            // Three 60-point hits, the second by fire: the kill counts once in the temp statistic
            // and in "Stat_Killings", and only Flames is left, with no Smoke.
            health.TakeDamage(60, DeathType.Fire);
            health.TakeDamage(60);
            Assert.True(health.IsDead);
            Assert.Equal(1, TempStatisticInfo.EnemyKills);
            Assert.Equal(1, PlayerPrefs.GetInt("Stat_Killings"));
            var flames = Object.FindObjectsOfType<Transform>().Single(t => t.name.StartsWith("Flames"));
            Assert.Equal("Board", flames.parent.name);
            Assert.Equal(5, flames.position.y);
            Assert.Equal(0, Count("Smoke"));
            EngineLoop.RunFor(0.2f);
            // The enemy is gone 0.2 s after death, and its flames 1.2 s after that.
            Assert.True(e == null);
            EngineLoop.RunFor(1.2f);
            Assert.Equal(0, Count("Flames"));

            var seen = Enemy(0, 0, typeof(EnemyHealth), typeof(SpriteRenderer));
            var unseen = Enemy(50, 0, typeof(EnemyHealth), typeof(SpriteRenderer));
            seen.SetActive(true);
            unseen.SetActive(true);
            EngineLoop.Frame();
            // Cam(0) sees x -20 to 20, so the enemy at 0 is seen in the first frame and the one at
            // 50 never is; once the camera is at 100, the seen one goes between 19 and 20.5 s,
            // while the unseen one stays.
            cam.transform.position = new Vector3(100, 0);
            EngineLoop.RunFor(19);
            Assert.False(seen == null);
            EngineLoop.RunFor(1.5f);
            Assert.True(seen == null);
            Assert.False(unseen == null);
        }

        [Fact]
        public void E12_wave_starts_when_the_hero_enters_ends_with_GO_and_starts_again_after_a_respawn()
        {
            var cam = Cam(0);
            var rooms = cam.gameObject.AddComponent<ProCamera2DRooms>();
            // The room spans x 20 to 40 and y -10 to 10; the hero starts at 5, outside it.
            rooms.Rooms.Add(new Room { Dimensions = new Rect(20, -10, 20, 20) });
            cam.gameObject.AddComponent<ProCamera2D>();
            var level = Level();
            var hero = StillHero(5);
            hero.AddComponent<ItemsList>();
            foreach (var counter in new[] { typeof(GrenadeCounter), typeof(MolotovCounter) })
                ((BaseCounter)Make("Counter", counter).GetComponent(counter)).textgameobject = Make("Text", typeof(Text));
            // FindObjectOfType<Image> finds Danger's own Image, the only Image made so far.
            Make("Danger", typeof(DangerEffect), typeof(Image)).GetComponent<DangerEffect>().Image = Object.FindObjectOfType<Image>();
            var go = Make("Go", typeof(GoStart), typeof(Image)).GetComponent<GoStart>();
            go.Image = go.GetComponent<Image>();
            go.Image.enabled = false;
            go.Duration = 0.5f;

            var spawner = Point(35, 2);
            // Bounds sit on the room edges at x 20 and 40, with the spawner at 35 and the
            // activator trigger at 30 between them.
            var bounds = new[] { 20, 40 }.Select(x => At(Make("Bound", typeof(ActivatingObject), typeof(WaveBound)), x)).ToArray();
            var marker = Make("Marker", typeof(ActivatingObject)).GetComponent<ActivatingObject>();
            var activator = At(Make("Activator", typeof(BoxCollider2D), typeof(RespawnPointsActivator)), 30);
            activator.GetComponent<BoxCollider2D>().isTrigger = true;
            activator.GetComponent<RespawnPointsActivator>().RoomIndex = 0;
            activator.GetComponent<RespawnPointsActivator>().BindedPoints =
                new[] { spawner, bounds[0].GetComponent<ActivatingObject>(), bounds[1].GetComponent<ActivatingObject>(), marker };
            EngineLoop.RunFor(1);
            Assert.Equal(0, Count("Enemy"));

            for (var round = 0; round < 2; round++)
            {
                // Moving the hero onto the activator at x 30 starts the wave: both enemies appear
                // at the spawner's x 35, and the camera holds room 0 with GO still hidden.
                hero.transform.position = new Vector3(30, 0);
                EngineLoop.RunFor(1.5f);
                var enemies = Object.FindObjectsOfType<Transform>().Where(t => t.name.StartsWith("Enemy")).ToArray();
                Assert.Equal(new[] { 35f, 35f }, enemies.Select(t => t.position.x));
                Assert.Equal(0, rooms.CurrentRoomIndex);
                Assert.False(go.Image.enabled);
                foreach (var e in enemies) Object.Destroy(e.gameObject);
                // The marker is destroyed in the first round only; in the second round the
                // destroyed object tests false.
                if (marker) Object.Destroy(marker.gameObject);
                EngineLoop.Frames(3);
                // Once the enemies are gone the room is released (-1), GO shows and the left bound
                // is switched off.
                Assert.Equal(-1, rooms.CurrentRoomIndex);
                Assert.True(go.Image.enabled);
                Assert.False(bounds[0].activeSelf);

                // Respawning at the checkpoint at x 10 puts the hero outside the room again for
                // the next round.
                level.SetCheckpointPosition(10, 0, 0);
                level.RespawnPlayer();
                Assert.Equal(10, hero.transform.position.x);
                EngineLoop.RunFor(3);
            }
        }

        [Fact]
        public void E12_a_chained_point_waits_until_the_previous_one_is_done_and_its_enemies_are_dead()
        {
            Level();
            var first = Point(0, 2);
            var second = Point(10, 1);
            second.PreviousPoint = first;
            EngineLoop.Frame();
            // The second point is activated first, yet its enemy comes only after the first
            // point's two have spawned and both are dead.
            second.Activate();
            first.Activate();
            EngineLoop.RunFor(3);
            var spawned = Object.FindObjectsOfType<Transform>().Where(t => t.name.StartsWith("Enemy")).ToArray();
            Assert.Equal(new[] { 0f, 0f }, spawned.Select(t => t.position.x));
            Object.Destroy(spawned[0].gameObject);
            EngineLoop.RunFor(2);
            // With one enemy still left 2 s after the first one is destroyed, the chained point is
            // still waiting.
            Assert.Equal(1, Count("Enemy"));
            Object.Destroy(spawned[1].gameObject);
            EngineLoop.RunFor(2);
            Assert.Equal(10, Object.FindObjectsOfType<Transform>().Single(t => t.name.StartsWith("Enemy")).position.x);
        }

        static LevelManager Level()
        {
            Make("FX", typeof(ProCamera2DTransitionsFX));
            var level = Make("Level", typeof(LevelManager)).GetComponent<LevelManager>();
            level.InitialWeapons = new List<GameObject>();
            return level;
        }

        static EnemyRespawnPoint Point(float x, int enemies)
        {
            var point = At(Make("Spawner", typeof(EnemyRespawnPoint)), x).GetComponent<EnemyRespawnPoint>();
            // Each point gets its own prefabs named "Enemy", so their clones count under
            // Count("Enemy").
            point.GameObjects = Enumerable.Range(0, enemies).Select(i => Prefab("Enemy", typeof(BoxCollider2D))).ToArray();
            foreach (var e in point.GameObjects) e.tag = "Enemy";
            point.TimeLaps = 0.5f;
            return point;
        }
    }
}
