/*
 * Drives the level scene end to end. Each test builds it through Level(), optionally adding
 * checkpoints, bonuses or a pit as scene objects, and moves the hero by teleporting him with Walk.
 * It then checks the hero, weapons, grenades, camera, statistics and save data. Trigger and
 * Checkpoint place trigger boxes at a chosen x on the hero's height, and the Also extension at the
 * end lets a builder adjust the component it has just made.
 */
using System.Linq;
using Assets.Scripts.Statistic;
using Bonuses;
using Com.LuisPedroFonseca.ProCamera2D;
using Manager;
using PlayerItems;
using Statistic;
using Statistic.DataStorage;
using Things;
using UnityEngine;
using Xunit;
using Stat = Statistic.Statistic;

namespace Game.Tests.Flow
{
    public class Level : FlowTest
    {
        /// <summary>
        /// Hard difficulty and 7 kills are stored before the scene loads. The checks show that
        /// bootstrap resets kills to 0, saves level-1 with index 3, and turns the saved Hard into
        /// an amount factor of 0.5.
        /// </summary>
        [Fact]
        public void C10_level_bootstrap_places_the_armed_hero_and_saves_the_level()
        {
            new SaveDataRepository().SaveAll(new GameInfo { Difficulty = DifficultyLevel.Hard });
            StatisticInfo.EnemyKills = 7;
            var s = Level();
            // The hero starts at x 0, between heights 3 and 4, under an object tagged "board".
            Assert.Equal(0f, s.Hero.transform.position.x);
            Assert.InRange(s.Hero.transform.position.y, 3f, 4f);
            Assert.Equal("board", s.Hero.transform.parent.tag);
            var weapons = s.Items.WeaponList.Select(w => w.GetComponent<BaseWeapon>()).ToArray();
            // The first slot holds an active handgun and the second an inactive shotgun, both with
            // zero charge.
            Assert.Equal(new[] { (WeaponType.Handgun, true, 0), (WeaponType.Shootgun, false, 0) }, weapons.Select(w => (w.CurrentType, w.IsActive, w.Charge)));
            Assert.Equal(3, s.HeroController.GrenadesLeft);
            Assert.Same(s.Hero.transform, ProCamera2D.Instance.CameraTargets.Single().TargetTransform);
            Assert.Equal(0, StatisticInfo.EnemyKills);
            var level = new SaveDataRepository().GetAll().Levels.Single();
            Assert.Equal(("level-1", 3), (level.Id, level.Index));
            Assert.Equal(0.5f, Stat.GetAmountFactor());
            // HeroX above 1 shows the hero is not frozen once bootstrap is over.
            Assert.True(HeroX(s) > 1f);
            // A second Loader and a second manager object added after bootstrap must not duplicate
            // anything: one frame later exactly one GameManager and one Player-tagged object
            // remain.
            Add<Loader>("Loader2", l => l.gameManager = s.GameManagerPrefab);
            Make("GameManager2", typeof(LevelManager), typeof(GameManager));
            EngineLoop.Frame();
            Assert.Single(Object.FindObjectsOfType<GameManager>());
            Assert.Single(GameObject.FindGameObjectsWithTag("Player"));
            // Removing the manager and the hero, then waiting a frame, clears the way for a fresh
            // bootstrap.
            Object.Destroy(GameManager.instance.gameObject); Object.Destroy(s.Hero);
            EngineLoop.Frame();
            // Reversing InitialWeapons on the prefab's LevelManager puts the shotgun first, so the
            // next Loader arms the hero with an active shotgun charged to 300.
            s.GameManagerPrefab.GetComponent<LevelManager>().InitialWeapons.Reverse();
            Add<Loader>("Loader3", l => l.gameManager = s.GameManagerPrefab);
            // No frame runs between adding Loader3 and this read, so the weapons must already be
            // set by the time Add re-activates the object.
            var shotgun = s.Items.WeaponList[0].GetComponent<BaseWeapon>();
            Assert.Equal((WeaponType.Shootgun, true, 300), (shotgun.CurrentType, shotgun.IsActive, shotgun.Charge));
        }

        /// <summary>
        /// Fields are set while the object is inactive, as in Add. The box is width wide and 6
        /// tall, centred at (x, 3), so a hero placed at that x and height 3 lies inside it.
        /// </summary>
        static T Trigger<T>(string name, float x, float width = 1) where T : Component => Add<T>(name, c =>
        {
            c.transform.position = new Vector3(x, 3);
            var box = With<BoxCollider2D>(c);
            box.isTrigger = true; box.size = new Vector2(width, 6);
        });

        /// <summary>
        /// A half-unit trigger carrying its index, a clip named "check" and an Animator whose
        /// "Active" flag the tests read.
        /// </summary>
        static CheckpointBehaviour Checkpoint(float x, int index) => Trigger<CheckpointBehaviour>("Checkpoint" + index, x, 0.5f).Also(c =>
        {
            c.Index = index; c.checkAudio = new AudioClip("check", 1f); With<Animator>(c);
        });

        /// <summary>
        /// Teleports rather than walks the hero, then runs two frames so the trigger entry is
        /// reported and the reacting scripts update.
        /// </summary>
        static void Walk(Example.LevelScene s, float x)
        {
            s.Hero.transform.position = new Vector3(x, 3);
            EngineLoop.Frames(2);
        }

        /// <summary>
        /// Counts audio objects named "TempAudio " plus the clip name, which is how a played
        /// one-shot sound is found; used to prove a sound played exactly once.
        /// </summary>
        static int Sounds(string clip) => Object.FindObjectsOfType<AudioSource>().Count(a => a.name == "TempAudio " + clip);

        /// <summary>
        /// Touches index 1 at x 10 first, then the other checkpoint at x 5. With index 0 there,
        /// respawn stays at 10; with index 2 it moves to 5. So a lower-index checkpoint does not
        /// replace a higher one.
        /// </summary>
        [Theory]
        [InlineData(0, 10f)]
        [InlineData(2, 5f)]
        public void C11_checkpoint_stores_the_point_snapshots_weapons_and_saves_statistics(int earlierIndex, float respawnX)
        {
            CheckpointBehaviour late = null;
            var s = Level(() => { late = Checkpoint(10, 1); Checkpoint(5, earlierIndex); });
            s.Items.Add(WeaponType.Shootgun, 20);
            // Temporary kills become the stored 2 once a checkpoint is reached.
            TempStatisticInfo.EnemyKills = 2;
            Walk(s, 10);
            Assert.True(late.GetComponent<Animator>().GetBool("Active"));
            Assert.Equal(2, StatisticInfo.EnemyKills);
            // Leaving and re-entering the same checkpoint does not replay its sound.
            Walk(s, 0); Walk(s, 10);
            Assert.Equal(1, Sounds("check"));
            Walk(s, 5);
            s.Items.CurrentWeapon.Charge = 3;
            s.HeroController.GrenadesLeft = 0;
            // Charge was lowered to 3 and grenades to 0 after the snapshot; the respawn brings
            // back charge 20 and 3 grenades.
            s.LevelManager.RespawnPlayer();
            Assert.Equal(respawnX, s.Hero.transform.position.x);
            Assert.Equal((WeaponType.Shootgun, 20, 3), (s.Items.CurrentWeapon.CurrentType, s.Items.CurrentWeapon.Charge, s.HeroController.GrenadesLeft));
        }

        /// <summary>
        /// A checkpoint at 10, a grenade bonus worth 2 at 20, and a deadly pit at 40.
        /// </summary>
        [Fact]
        public void C12_death_brings_the_hero_back_at_the_checkpoint_with_the_level_reset()
        {
            BonusScript bonus = null;
            var s = Level(() =>
            {
                Checkpoint(10, 1);
                bonus = Trigger<BonusScript>("Grenades", 20).Also(b => { b.Type = BonusScript.BonusType.Grenade; b.Count = 2; });
                Trigger<HoleColliderScript>("Pit", 40).DeathByTouch = true;
            });
            s.LevelManager.CameraUnstuckOffsetY = 2;
            Walk(s, 10); Walk(s, 20);
            // The pickup raises grenades from 3 to 5 and hides the bonus.
            Assert.Equal((5, false), (s.HeroController.GrenadesLeft, bonus.gameObject.activeSelf));
            Walk(s, 40);
            Assert.True(s.HeroHealth.IsDead);
            // Three seconds cover the respawn; the hero then stands at the checkpoint with 100
            // health, 3 grenades, the bonus restored, the scene's enemy removed and the camera
            // within a unit of x 10.
            EngineLoop.RunFor(3f);
            Assert.False(s.HeroHealth.IsDead);
            Assert.Equal((10f, 100f, 3), (s.Hero.transform.position.x, s.HeroHealth.currentHealth, s.HeroController.GrenadesLeft));
            Assert.True(bonus.gameObject.activeSelf);
            // Unity's overloaded == is used because a destroyed object is not a C# null.
            Assert.True(s.Enemy == null);
            Assert.InRange(s.Camera.transform.position.x, 9f, 11f);
            Assert.True(HeroX(s) > 1f);
            // The pit still kills after a respawn.
            EngineLoop.RunFor(1f);
            Walk(s, 40);
            Assert.True(s.HeroHealth.IsDead);
        }
    }

    /// <summary>
    /// Also runs set on c and returns c, so a builder can adjust a component inside one expression.
    /// </summary>
    static class Setup
    {
        public static T Also<T>(this T c, System.Action<T> set) { set(c); return c; }
    }
}
