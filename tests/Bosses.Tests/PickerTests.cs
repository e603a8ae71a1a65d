/*
 * Checks the boss action pickers and the distance meter: a seeded random picker over three
 * actions, a fixed sequence that wraps around, and an injected meter that measures to whichever
 * hero exists at the moment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Enemy.Bosses;
using UnityEngine;
using Xunit;

namespace Game.Tests.Bosses
{
    public class PickerTests : BossScene
    {
        [Fact]
        public void B6_pickers_vary_and_cycle_and_the_distance_is_horizontal_to_the_current_hero()
        {
            // A fixed seed makes the 60 random picks the same on every run.
            UnityEngine.Random.InitState(25);
            var picked = new List<int>();
            var actions = Enumerable.Range(0, 3).ToDictionary(i => i, i => (Action<int>)picked.Add);
            var next = new BossNextAction<int>(actions);
            for (var i = 0; i < 60; i++) next.ExecuteNextAction();
            Assert.Equal(new[] { 0, 1, 2 }, picked.Distinct().OrderBy(i => i));
            Assert.DoesNotContain(Enumerable.Range(2, 58), i => picked[i] == picked[i - 1] && picked[i] == picked[i - 2]);
            // The last action is drawn too, not only stepped to from the one before it.
            Assert.Contains(Enumerable.Range(1, 59), i => picked[i] == 2 && picked[i - 1] != 1);
            picked.Clear();
            var sequence = new BossSequenceAction<int>(actions, new List<int> { 2, 0, 0 });
            for (var i = 0; i < 7; i++) sequence.ExecuteNextAction();
            Assert.Equal(new[] { 2, 0, 0, 2, 0, 0, 2 }, picked);

            var hero = Hero(3, 10);
            var meter = Inject().Container.Resolve<IDistanceMeter>();
            var boss = At("Boss", -2, 0).transform;
            // Only x counts: the hero at 3 and the boss at -2 give 5, and the hero's y of 10 plays
            // no part.
            Assert.Equal(5, meter.GetDistance(boss));
            UnityEngine.Object.Destroy(hero.gameObject);
            // The short run lets the destroyed hero leave the scene before a new one appears at
            // -9, which must read |-9 - (-2)| = 7.
            Run(0.02f);
            Hero(-9, 0);
            Assert.Equal(7, meter.GetDistance(boss));
        }
    }
}
