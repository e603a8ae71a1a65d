/*
 * RocketPoint test with a size 4 trigger at the origin, a Rocket prefab and a muzzle child 5 units
 * above. Rockets counts Rocket clones at y exactly 5, so only copies spawned at the muzzle count.
 */
using System.Linq;
using Things.RocketPoint;
using UnityEngine;
using Xunit;

namespace Game.Tests.Things
{
    public class T10RocketPoint : ThingsTest
    {
        static int Rockets() => Object.FindObjectsOfType<Transform>().Count(t => t.name == "Rocket(Clone)" && t.position.y == 5);

        [Fact]
        public void T10_rocket_point_fires_every_pause_while_the_hero_stays_and_rearms_on_respawn()
        {
            var hero = Hero(20, 0);
            var level = Level(hero);
            var point = Thing<RocketPoint>(0, 0, 4);
            point.Rocket = Prefab("Rocket");
            point.PointStart = Child(point.gameObject, "muzzle");
            point.PointStart.transform.localPosition = new Vector3(0, 5);
            EngineLoop.RunFor(2f);
            Assert.Equal(0, Rockets());

            // It fires as the hero arrives, then every Pause while he stays.
            MoveTo(hero, 0, 0);
            // One rocket within 1.4 s of the hero's arrival, and a second by 1.7 s.
            EngineLoop.RunFor(1.4f);
            Assert.Equal(1, Rockets());
            EngineLoop.RunFor(0.3f);
            Assert.Equal(2, Rockets());
            EngineLoop.RunFor(0.5f);

            // After a respawn the point is armed again: coming back fires a third rocket within
            // 0.2 s, and once the hero leaves for x 20 no more come for 3 s.
            level.RespawnPlayer();
            EngineLoop.Frame();
            MoveTo(hero, 0, 0);
            EngineLoop.RunFor(0.2f);
            Assert.Equal(3, Rockets());
            MoveTo(hero, 20, 0);
            EngineLoop.RunFor(3f);
            Assert.Equal(3, Rockets());
        }
    }
}
