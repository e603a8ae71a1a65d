/*
 * Drives a car through damage stages, a delayed explosion, hood movement and a respawn. The car is
 * a size 4 trigger at the origin with a smoke ParticleSystem, a damage centre and an edge 6 units
 * out. The hero waits at x -20 except when he is moved onto the car at (0, 1).
 */
using Assets.Scripts.Things;
using UnityEngine;
using Xunit;

namespace Game.Tests.Things
{
    public class T02Car : ThingsTest
    {
        [Fact]
        public void T2_car_smokes_explodes_after_its_delay_bounces_its_hood_and_respawns()
        {
            var car = Thing<CarScript>(0, 0, 4);
            car.tag = "Destroyable";
            var anim = Anim(car.gameObject);
            var smoke = Child(car.gameObject, "smoke", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            car.DamageCenter = Child(car.gameObject, "center").transform;
            car.DamageEdge = Child(car.gameObject, "edge").transform;
            car.DamageEdge.localPosition = new Vector3(6, 0);
            car.ExplosionAudio = new[] { Clip() };
            car.hoodDownAudio = Clip("down");
            car.hoodUpAudio = Clip("up");
            car.Delay = 1;
            var near = Foe(5, 0);
            var far = Foe(-8, 0, "Far");
            var hero = Hero(-20, 0);
            var level = Level(hero);
            EngineLoop.Frame();

            // Before the car is wrecked, standing on it leaves IsHoodDown false.
            MoveTo(hero, 0, 1);
            EngineLoop.Frame();
            Assert.False(anim.GetBool("IsHoodDown"));
            MoveTo(hero, -20, 0);

            // Running totals trace the stages: 181 gives DamageLevel 1 and smoke, 231 gives 2, and
            // 300 kills it and sets Explode; the extra 10 after death must change nothing.
            car.TakeDamage(181, DeathType.NotSet);
            Assert.True(smoke.isPlaying);
            Assert.Equal(1, anim.GetInteger("DamageLevel"));
            car.TakeDamage(50, DeathType.NotSet);
            Assert.Equal(2, anim.GetInteger("DamageLevel"));
            car.TakeDamage(69, DeathType.NotSet);
            Assert.True(car.IsDead);
            Assert.True(anim.GetBool("Explode"));
            car.TakeDamage(10, DeathType.NotSet);
            // Delay is 1: at 0.9 s the foe at x 5 is untouched, and by 1.2 s it is destroyed,
            // while the foe at x -8, farther than the edge's 6 units, keeps 100.
            EngineLoop.RunFor(0.9f);
            Assert.Equal(100, near.Left);
            EngineLoop.RunFor(0.3f);
            Assert.True(near == null);
            Assert.Equal(100, far.Left);
            Assert.Equal(1, PlayerPrefs.GetInt("Stat_BlownCars"));

            // Once the car is blown up, stepping on it lowers the hood with the down sound, and
            // stepping off raises it with the up sound.
            MoveTo(hero, 0, 1);
            EngineLoop.Frame();
            Assert.True(anim.GetBool("IsHoodDown"));
            Assert.Equal(1, Playing(car.hoodDownAudio));
            MoveTo(hero, -20, 0);
            EngineLoop.Frame();
            Assert.False(anim.GetBool("IsHoodDown"));
            Assert.Equal(1, Playing(car.hoodUpAudio));

            // The respawn restores 300 Left, stops the smoke and sets DamageLevel back to 0.
            level.RespawnPlayer();
            Assert.False(car.IsDead);
            Assert.Equal(300, car.Left);
            Assert.False(smoke.isPlaying);
            Assert.Equal(0, anim.GetInteger("DamageLevel"));
            Assert.True(anim.GetBool("Refresh"));
        }
    }
}
