/*
 * Checks SoundByEvent on a walker's feet. A step event plays the step clip only when the hero is
 * close enough, and each of step, attack_start, hit and attack_end turns the walker. A SoundEffect
 * plays its clip on its first frame.
 */
using Assets.Scripts.Effects;
using Assets.Scripts.Enemy.Fire;
using Effects;
using UnityEngine;
using Xunit;

namespace Game.Tests.Things
{
    public class T18Sounds : ThingsTest
    {
        [Fact]
        public void T18_steps_sound_only_near_the_hero_every_clip_event_turns_the_walker_and_effects_sound_at_start()
        {
            var hero = Hero();
            var walker = Make("Walker", typeof(SpriteRenderer));
            walker.AddComponent<Chasing>().Animator = Anim(walker);
            var feet = Child(walker, "feet").AddComponent<SoundByEvent>();
            feet.Audio = Clip("step");
            MoveTo(walker.transform, 8, 0);
            var bang = Make("Bang").AddComponent<SoundEffect>();
            bang.Clip = Clip("bang");
            EngineLoop.Frame();
            Assert.Equal(1, Playing(bang.Clip));

            feet.gameObject.SendMessage("step");
            Assert.Equal(1, Playing(feet.Audio));
            // The first step event also turns the walker to a y rotation of 180.
            Assert.Equal(180, walker.transform.eulerAngles.y, 3);
            MoveTo(walker.transform, 8, 4);
            feet.gameObject.SendMessage("step");
            // The count stays at one, so lifting the walker 4 units here, or moving the hero to x
            // 20 below, silences the step.
            Assert.Equal(1, Playing(feet.Audio));
            MoveTo(walker.transform, 8, 0);
            MoveTo(hero, 20, 0);
            feet.gameObject.SendMessage("step");
            Assert.Equal(1, Playing(feet.Audio));

            foreach (var e in new[] { "attack_start", "hit", "attack_end" })
            {
                // The hero switches sides before each event, so every event must change the
                // walker's rotation.
                MoveTo(hero, hero.transform.position.x > 8 ? -5 : 20, 0);
                var turned = walker.transform.eulerAngles.y;
                feet.gameObject.SendMessage(e);
                Assert.NotEqual(turned, walker.transform.eulerAngles.y);
            }
        }
    }
}
