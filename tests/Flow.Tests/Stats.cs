/*
 * Tests the end-of-level statistics screen and the ordered list of saved levels. Screen enters a
 * level through InLevel, sets kills and stage time, and builds DisplayStatistic with text fields,
 * a rank label carrying an Animator, an exit button and a tick sound. Tests run frames to watch
 * the count-up, press keys or click Exit, and then check the texts, the rank and the next scene
 * loaded. The last two tests call Statistic and SaveDataRepository directly.
 */
using System;
using System.Linq;
using Assets.Scripts.Statistic;
using Statistic;
using Statistic.DataStorage;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Stat = Statistic.Statistic;

namespace Game.Tests.Flow
{
    public class Stats : FlowTest
    {
        /// <summary>
        /// Inside this class the name Screen hides UnityEngine.Screen.
        /// </summary>
        DisplayStatistic Screen(string level, int enemies, int flint, int seconds)
        {
            InLevel(level);
            StatisticInfo.EnemyKills = enemies; StatisticInfo.FlintKills = flint; StatisticInfo.StageTime = TimeSpan.FromSeconds(seconds);
            return Add<DisplayStatistic>("Stats", d =>
            {
                d.EnemyKills = Add<Text>("Enemies"); d.FlintKills = Add<Text>("Flint"); d.StageTime = Add<Text>("Time");
                d.Rank = Add<Text>("Rank"); With<Animator>(d.Rank); d.ExitButton = Add<Button>("Exit");
                d.AddSound = new AudioClip("tick", 0.1f);
            });
        }

        /// <summary>
        /// Texts in display order: enemies, flint, time, rank.
        /// </summary>
        static string[] Shown(DisplayStatistic d) => new[] { d.EnemyKills.text, d.FlintKills.text, d.StageTime.text, d.Rank.text };

        /// <summary>
        /// Six frames in, enemies already read 3, the rank is still empty, and a tick sound exists.
        /// One second later all values show, with rank D and the rank Animator Active.
        /// </summary>
        [Fact]
        public void C14_statistics_count_up_show_the_rank_and_a_key_goes_on()
        {
            var d = Screen("level-3", 3, 1, 4);
            EngineLoop.Frames(6);
            Assert.Equal("3", d.EnemyKills.text);
            Assert.Equal("", d.Rank.text);
            Assert.NotNull(GameObject.Find("TempAudio tick"));
            EngineLoop.RunFor(1f);
            Assert.Equal(new[] { "3", "1", "00:00:03", "D" }, Shown(d));
            Assert.True(d.Rank.GetComponent<Animator>().GetBool("Active"));
            Input.SetKey(KeyCode.Return, true);
            EngineLoop.Frame();
            // Exit waits about a second before leaving: nothing is loaded at 0.9 s and level-3 is
            // loaded by 1.1 s.
            Click(d.ExitButton);
            EngineLoop.RunFor(0.9f);
            Assert.Empty(Loads);
            EngineLoop.RunFor(0.2f);
            Assert.Equal(new[] { "level-3" }, Loads);
        }

        /// <summary>
        /// Space during the count-up shows every value at once: 600 s reads 00:10:00, and 40 kills
        /// with no flint give S. Exit goes to level-3 after level-2-cave and to ui_start after
        /// records.
        /// </summary>
        [Theory]
        [InlineData("level-2-cave", "level-3")]
        [InlineData("records", "ui_start")]
        public void C14_a_key_during_the_count_up_shows_all_and_a_second_key_goes_on(string level, string next)
        {
            var d = Screen(level, 40, 0, 600);
            EngineLoop.Frames(3);
            Press(KeyCode.Space);
            EngineLoop.RunFor(1.1f);
            Assert.Equal(new[] { "40", "0", "00:10:00", "S" }, Shown(d));
            Click(d.ExitButton);
            EngineLoop.RunFor(1.1f);
            Assert.Equal(new[] { next }, Loads);
        }

        /// <summary>
        /// Ranks from the data: 59 enemies to 1 flint give B, 55 give C, 19 give D.
        /// </summary>
        [Theory]
        [InlineData(59, 1, "B")]
        [InlineData(19, 1, "D")]
        [InlineData(55, 1, "C")]
        public void C15_rank_follows_the_kill_ratio(int enemies, int flint, string rank)
        {
            var d = Screen("level-1", enemies, flint, 0);
            Press(KeyCode.Space);
            EngineLoop.RunFor(1.1f);
            Assert.Equal(rank, d.Rank.text);
        }

        /// <summary>
        /// SaveNextLevel after level-1 moves to level-2-cave; it can also take an explicit id.
        /// SaveCurrentLevel saves the loaded scene, here level-3.
        /// </summary>
        [Fact]
        public void C15_statistics_save_levels_in_order_and_reset()
        {
            var repo = new SaveDataRepository();
            Stat.InitLevel("level-1");
            Stat.SaveNextLevel();
            Assert.Equal("level-2-cave", Stat.CurrentLevel);
            Stat.SaveNextLevel("level-flying");
            // Set before leaving level-flying; the achievement key below is expected to be 1.
            StatisticInfo.FlintKills = 0;
            Stat.SaveNextLevel();
            SceneManager.LoadScene("level-3");
            EngineLoop.Frame();
            Stat.SaveCurrentLevel();
            Stat.SaveNextLevel("level-2-cave");
            Application.persistentDataPath = Application.persistentDataPath;
            // The resulting list is level-flying 6, records 7, level-3 5, level-2-cave 4.
            Assert.Equal(new[] { ("level-flying", 6), ("records", 7), ("level-3", 5), ("level-2-cave", 4) },
                repo.GetAll().Levels.ConvertAll(l => (l.Id, l.Index)));
            Assert.Equal(1, PlayerPrefs.GetInt("Achievment_FlyWithoutDead"));
            // Save adds temporary kills to the stored ones once: 2 + 3 = 5, even after two calls.
            StatisticInfo.EnemyKills = 2; TempStatisticInfo.EnemyKills = 3;
            Stat.Save(); Stat.Save();
            Assert.Equal(5, StatisticInfo.EnemyKills);
            // With FreezeStat on, the first Reset keeps the 5 and the second clears it to 0.
            Stat.FreezeStat = true;
            Stat.Reset();
            Assert.Equal(5, StatisticInfo.EnemyKills);
            Stat.Reset();
            Assert.Equal(0, StatisticInfo.EnemyKills);
        }

        [Fact]
        public void C15_an_empty_level_id_or_a_broken_save_writes_and_reads_nothing()
        {
            // The error message this test expects is declared before it is logged.
            ExpectedError = "CheckLevels: failed, Id == null";
            var repo = new SaveDataRepository();
            repo.Save(new LevelInfo { Id = "level-1", Index = 3 });
            // An empty id is rejected, so only the level-1 entry remains.
            repo.Save(new LevelInfo { Id = "", Index = -1 });
            Assert.Equal("level-1", repo.GetAll().Levels.Single().Id);
            // An unreadable Levels value reads as an empty list and as Easy difficulty.
            PlayerPrefs.SetString("Levels", "{broken");
            Assert.Empty(repo.GetAll().Levels);
            Assert.Equal(Manager.DifficultyLevel.Easy, repo.GetAll().Difficulty);
        }
    }
}
