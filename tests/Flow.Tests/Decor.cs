/*
 * Covers the decorative flow pieces: the GO label's blink and sound, clouds spread over a sky box
 * and drifting across it, random effects spawned near the hero, and the lava lamp's animator type.
 * Random.InitState fixes the seed wherever random placement is checked.
 */
using System.Linq;
using Assets;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Flow
{
    public class Decor : FlowTest
    {
        /// <summary>
        /// Builds a GO label whose image starts hidden, with a 0.25 s duration and a minimum alpha
        /// of 0.2.
        /// </summary>
        GoStart Label(AudioClip sound) => Add<GoStart>("Go", g =>
        {
            g.Image = With<Image>(g); g.Image.enabled = false; g.Duration = 0.25f; g.Alpha = 0.2f; g.GoSound = sound;
        });

        [Fact]
        public void C18_go_label_blinks_and_plays_its_sound_as_an_effect()
        {
            var effects = new AudioMixerGroup("Effects");
            Add<AudioSource>("Music", a => a.outputAudioMixerGroup = effects);
            var go = Label(new AudioClip("go", 1f));
            go.ShowLabel();
            Assert.True(go.Image.enabled);
            // The sound plays on a temporary object named after the clip, routed to the same mixer
            // group that the Music source uses.
            var sound = GameObject.Find("TempAudio go").GetComponent<AudioSource>();
            Assert.True(sound.isPlaying);
            Assert.Same(effects, sound.outputAudioMixerGroup);
            // Alpha falls to 0.2 within 12 frames and is back at full 13 frames later; the image
            // is hidden after another 0.55 s.
            EngineLoop.Frames(12);
            Assert.InRange(go.Image.color.a, 0.2f, 0.21f);
            EngineLoop.Frames(13);
            Assert.InRange(go.Image.color.a, 0.99f, 1f);
            EngineLoop.RunFor(0.55f);
            Assert.False(go.Image.enabled);
        }

        [Fact]
        public void C18_go_label_without_a_sound_still_blinks_and_hides_when_killed()
        {
            var go = Label(null);
            go.ShowLabel();
            EngineLoop.RunFor(0.3f);
            Assert.True(go.Image.enabled);
            Assert.Null(GameObject.Find("TempAudio go"));
            // Killing every tween hides the image at once, even in the middle of the blink.
            DOTween.KillAll();
            Assert.False(go.Image.enabled);
        }

        [Fact]
        public void C19_clouds_spread_over_the_sky_drift_left_and_wrap()
        {
            Random.InitState(7);
            var sky = Add<BoxCollider2D>("Sky", b => { b.size = new Vector2(20, 10); b.gameObject.layer = 8; });
            // Four clouds made from one 3 by 1 sprite are expected inside the 20 by 10 sky (x
            // within ±10, y within ±5), on its layer 8 and the Back sorting layer.
            Add<CloudsController>("Clouds", c => { c.sky = sky.gameObject; c.cloudsNumber = 4; c.sortingLayerName = "Back"; c.cloudImages = new[] { new Sprite(new Vector2(3, 1)) }; });
            EngineLoop.Frame();
            var clouds = sky.GetComponentsInChildren<Cloud>();
            Assert.Equal(4, clouds.Length);
            Assert.All(clouds, c =>
            {
                Assert.InRange(c.transform.localPosition.x, -10f, 10f);
                Assert.InRange(c.transform.localPosition.y, -5f, 5f);
                Assert.InRange(c.speed, 0.0008f, 0.01f);
                Assert.Equal((8, "Back"), (c.gameObject.layer, c.GetComponent<SpriteRenderer>().sortingLayerName));
            });
            var cloud = clouds[0];
            var x = cloud.transform.localPosition.x;
            EngineLoop.Frames(10);
            // Speed is per frame, so 10 frames move the cloud left by 10 * speed.
            Assert.Equal(x - 10 * cloud.speed, cloud.transform.localPosition.x, 4);
            // Placed half a step right of -13, one step carries the cloud past -13, so it wraps to
            // x 10 and keeps y 1.
            cloud.transform.localPosition = new Vector3(-13 + cloud.speed / 2, 1);
            EngineLoop.Frame();
            Assert.Equal(new Vector3(10, 1), cloud.transform.localPosition);
        }

        [Theory]
        [InlineData("spark", 1, 0f, 0f)]
        [InlineData("salut_effect", 3, 5f, 9f)]
        public void C19_effects_appear_near_the_hero(string effect, int perBurst, float minY, float maxY)
        {
            Random.InitState(3);
            var hero = Make("Hero");
            hero.tag = "Player"; hero.transform.position = new Vector3(100, 0);
            var prefab = EngineLoop.MakePrefab(new GameObject(effect));
            Add<EffectsLoader>("Effects", e => e.EffectPrefabs = new[] { prefab });
            // Nothing appears in the first 4.9 s. Within 30 more seconds at least one burst does,
            // in whole bursts of perBurst copies, within 20 units of the hero's x of 100, at the
            // height and tilt given for the case.
            EngineLoop.RunFor(4.9f);
            Assert.Null(GameObject.Find(effect + "(Clone)"));
            EngineLoop.RunFor(30f);
            var shown = Object.FindObjectsOfType<Transform>().Where(t => t.name == effect + "(Clone)").ToArray();
            Assert.NotEmpty(shown);
            Assert.Equal(0, shown.Length % perBurst);
            Assert.All(shown, t =>
            {
                Assert.InRange(t.position.x, 80f, 120f);
                Assert.InRange(t.position.y, minY, maxY);
                Assert.InRange(t.eulerAngles.z, 0f, perBurst == 1 ? 9.01f : 0f);
            });
        }

        [Fact]
        public void C19_lava_lamp_sets_its_type()
        {
            // A lamptype of 2 reaches the animator's LampType after one frame.
            var lamp = Add<LavaLamp>("Lamp", l => { l.animator = With<Animator>(l); l.lamptype = 2; });
            EngineLoop.Frame();
            Assert.Equal(2, lamp.animator.GetInteger("LampType"));
        }
    }
}
