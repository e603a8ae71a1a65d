/*
 * Checks the level exit. Walker makes a tagged, gravity-free body with a box collider, and Door
 * makes a GoToLevel trigger. The tests then read which levels get loaded, the saved progress and
 * the merged kill count.
 */
using Assets.Scripts.Statistic;
using Statistic.DataStorage;
using UnityEngine;
using Xunit;

namespace Game.Tests.Flow
{
    public class Exit : FlowTest
    {
        static GameObject Walker(string tag, float x)
        {
            var hero = Add<Rigidbody2D>(tag, b => { b.gravityScale = 0; b.tag = tag; }).gameObject;
            hero.AddComponent<BoxCollider2D>();
            hero.transform.position = new Vector3(x, 0);
            return hero;
        }

        static GoToLevel Door(string next, bool records, int number = 1) => Add<GoToLevel>("Exit", g =>
        {
            g.NextLevelName = next; g.ShowRecords = records; g.NextLevelNumber = number;
            With<BoxCollider2D>(g).isTrigger = true;
        });

        [Theory]
        [InlineData("level-2-cave", true, "records")]
        [InlineData("level-3", false, "level-3")]
        public void C13_level_exit_saves_and_loads_the_next_level(string next, bool records, string loaded)
        {
            InLevel();
            StatisticInfo.EnemyKills = 10; TempStatisticInfo.EnemyKills = 4;
            Door(next, records);
            Walker("Player", 0);
            // The load comes between 0.3 and 0.7 s after the hero enters; with ShowRecords set, it
            // goes to records instead of the next level.
            EngineLoop.RunFor(0.3f);
            Assert.Empty(Loads);
            EngineLoop.RunFor(0.4f);
            Assert.Equal(new[] { loaded }, Loads);
            // The level's 4 kills are added to the stored 10.
            Assert.Equal(14, StatisticInfo.EnemyKills);
            Assert.Equal(next, new SaveDataRepository().GetAll().Levels[0].Id);
            Assert.Equal(next, global::Statistic.Statistic.CurrentLevel);
        }

        [Fact]
        public void C13_only_the_hero_leaves_and_an_empty_level_name_saves_the_next_level_in_the_list()
        {
            InLevel();
            Door("", false, 4);
            var enemy = Walker("Enemy", 0);
            EngineLoop.RunFor(1f);
            Assert.Empty(Loads);
            // After retagging, the walker steps out to x 5 and back in; an empty name with number
            // 4 then loads and saves level-2-cave.
            enemy.tag = "Player";
            enemy.transform.position = new Vector3(5, 0);
            EngineLoop.Frame();
            enemy.transform.position = Vector3.zero;
            EngineLoop.RunFor(1f);
            Assert.Equal(new[] { "level-2-cave" }, Loads);
            Assert.Equal("level-2-cave", new SaveDataRepository().GetAll().Levels[0].Id);
        }
    }
}
