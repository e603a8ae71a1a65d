/*
 * Checks two floor movers. An Elevator shifts a nearby foe from x -5 to about -3 over 11 frames
 * while a crate stays put. A StairStage moved 0.1 per frame carries the hero standing on it the
 * full 1.0, while a foe on the other step keeps its x.
 */
using Assets.Scripts.Things.Escalator;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests.Things
{
    public class T13Floors : ThingsTest
    {
        [Fact]
        public void T13_elevator_pushes_bodies_sideways_and_a_stair_step_carries_the_standing_hero_while_others_step_off()
        {
            Thing<Elevator>(0, 0, 20);
            var foe = Foe(-5, 0);
            var crate = Crate(-8, 0);
            var mover = Make("Escalator").AddComponent<EscalatorMover>();
            mover.pointStart = mover.pointFinish = mover.gameObject;
            EngineLoop.Frames(11);
            Assert.Equal(-3, foe.transform.position.x, 1);
            Assert.Equal(-8, crate.transform.position.x);

            var hero = Hero(50.3f, 0.5f);
            // With the controller disabled, the hero can move only if the step carries him.
            hero.gameObject.AddComponent<HeroController>().enabled = false;
            var step = Thing<StairStage>(50, 0);
            Foe(49.65f, -0.8f); // under the step, left behind as it moves
            var rider = Foe(60.2f, 0.5f);
            var empty = Thing<StairStage>(60, 0);
            EngineLoop.Frame();
            for (var i = 1; i <= 10; i++)
            {
                MoveTo(step, 50 + i * 0.1f, 0);
                MoveTo(empty, 60 + i * 0.1f, 0);
                EngineLoop.Frame();
            }
            EngineLoop.Frame();
            // 50.3 plus ten steps of 0.1 gives 51.3.
            Assert.Equal(51.3f, hero.transform.position.x, 3);
            Assert.Equal(60.2f, rider.transform.position.x, 3);
        }
    }
}
