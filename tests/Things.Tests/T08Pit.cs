/*
 * Pit test on Hard difficulty, set after the base constructor put it back to Normal. pit at x 10
 * plays its FallClip when entered and kills only once the body drops to y -5; deep at x 20 has
 * DeathByTouch and kills on entry. The hero respawns three seconds after dying at the start point
 * placed under his first position, (0, 0).
 */
using Things;
using UnityEngine;
using Xunit;

namespace Game.Tests.Things
{
    public class T08Pit : ThingsTest
    {
        [Fact]
        public void T8_pit_kills_who_falls_through_then_waits_for_the_respawn_to_rearm()
        {
            Statistic.Statistic.Difficulty = Manager.DifficultyLevel.Hard;
            var hero = Hero();
            Level(hero);
            var pit = Thing<HoleColliderScript>(10, 0, 2);
            pit.FallClip = Clip("fall");
            var deep = Thing<HoleColliderScript>(20, 0, 2);
            deep.DeathByTouch = true;
            deep.FallClip = Clip("deep");
            EngineLoop.Frame();

            MoveTo(hero, 10, 0);
            EngineLoop.Frame();
            Assert.Equal(1, Playing(pit.FallClip));
            Assert.False(hero.IsDead);
            MoveTo(hero, 10, -5);
            EngineLoop.Frame();
            Assert.True(hero.IsDead);

            EngineLoop.RunFor(3f);
            Assert.False(hero.IsDead);
            Assert.Equal(Vector3.zero, hero.transform.position);
            // Right after the respawn an enemy's fall through pit is not lethal, but after a
            // further second the same fall kills it.
            var foe = Foe(10, 0);
            EngineLoop.Frame();
            MoveTo(foe, 10, -5);
            EngineLoop.Frame();
            Assert.False(foe.IsDead);
            EngineLoop.RunFor(1f);
            MoveTo(foe, 10, 0);
            EngineLoop.Frame();
            MoveTo(foe, 10, -5);
            EngineLoop.Frame();
            Assert.True(foe.IsDead);
            MoveTo(hero, 10, 0);
            EngineLoop.Frame();
            MoveTo(hero, 10, -5);
            EngineLoop.Frame();
            Assert.True(hero.IsDead); // an enemy's fall leaves the pit armed
            EngineLoop.RunFor(3f);

            // deep kills on touch, and its FallClip source is muted.
            MoveTo(hero, 20, 0);
            EngineLoop.Frame();
            Assert.True(hero.IsDead);
            Assert.Contains(Object.FindObjectsOfType<AudioSource>(), s => s.clip == deep.FallClip && s.mute);
        }
    }
}
