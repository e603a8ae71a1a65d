/*
 * Checks Blood on a foe with six splash animators. A shot shows one splash from the first three,
 * ShowBlood(false) shows one from the last three, and ShowBlood on an empty array is tolerated. A
 * Stop message clears IsBleeding. Destroyable objects go when a child Events gets OnStop or when
 * their Timer runs out, and otherwise stay.
 */
using System.Linq;
using Assets.Scripts.Enums;
using Assets.Scripts.Things.Effects;
using Player;
using Things.Effects;
using UnityEngine;
using Xunit;

namespace Game.Tests.Things
{
    public class T16Blood : ThingsTest
    {
        [Fact]
        public void T16_blood_splashes_on_the_facing_side_stops_by_event_and_effects_remove_themselves()
        {
            var foe = Foe();
            foe.gameObject.AddComponent<SpriteRenderer>();
            foe.gameObject.AddComponent<Assets.Scripts.Enemy.Movement>();
            var aim = Hero(-5).gameObject.AddComponent<HeroController>();
            aim.enabled = false;
            aim.AimDirection = AimDirection.Right;
            var blood = Child(foe.gameObject, "blood").AddComponent<Blood>();
            for (var i = 0; i < 6; i++)
            {
                blood.bloodTypes[i] = Child(blood.gameObject, "splash" + i, typeof(StopBloodAnym)).AddComponent<Animator>();
                blood.bloodTypes[i].SetBool("IsBleeding", true);
            }
            var none = Child(foe.gameObject, "none").AddComponent<Blood>();
            none.bloodTypes = new Animator[0];
            EngineLoop.Frame();
            // Lists the indices of the splash objects that are currently active.
            int[] Shown() => Enumerable.Range(0, 6).Where(i => blood.bloodTypes[i].gameObject.activeSelf).ToArray();
            Assert.Empty(Shown());

            // Zero gravity keeps the shot from falling on its way.
            Thing<Shoot>(-3, 0, 0.5f).gameObject.AddComponent<Rigidbody2D>().gravityScale = 0;
            EngineLoop.Frames(5);
            var left = Assert.Single(Shown());
            Assert.InRange(left, 0, 2);
            // The splash shown by the hit already has IsBleeding cleared.
            Assert.False(blood.bloodTypes[left].GetBool("IsBleeding"));
            blood.ShowBlood(false);
            // Last is used because the splash from the shot may still be active.
            Assert.InRange(Shown().Last(), 3, 5);
            none.ShowBlood(true);

            var splash = blood.bloodTypes[left];
            splash.SetBool("IsBleeding", true);
            splash.gameObject.SendMessage("Stop");
            Assert.False(splash.GetBool("IsBleeding"));

            var gush = Make("Gush", typeof(Destroyable));
            var clip = Child(gush, "anim", typeof(Events));
            var puddle = Make("Puddle").AddComponent<Destroyable>();
            puddle.Timer = 1;
            var stain = Make("Stain", typeof(Destroyable));
            EngineLoop.Frame();
            clip.SendMessage("OnStop");
            EngineLoop.Frame();
            // Unity's overloaded == reports a destroyed object as null.
            Assert.True(gush == null);
            EngineLoop.RunFor(1f);
            Assert.True(puddle == null && stain != null);
        }
    }
}
