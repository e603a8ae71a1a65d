/*
 * Builds a 3D top-down scene by hand, without Level. It has a tilted camera, a hero with
 * CharacterController movement, gravity and a model matching the camera's rotation, two fires with
 * FireSpeed, and trigger coins. The tests check that the hero falls to the floor, walks, collects
 * one coin but not the one an NPC stands on, stops when control is turned off, and that a coin
 * fades out and is destroyed.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests.Hero
{
    public class TopDownTests : EngineTest
    {
        static Collectable Coin(Vector3 pos)
        {
            var coin = Level.Go("Coin", pos, null, typeof(Rigidbody), typeof(BoxCollider), typeof(Collectable)).Get<Collectable>();
            coin.GetComponent<BoxCollider>().isTrigger = true;
            return coin;
        }

        [Fact]
        public void P12_top_down_hero_walks_by_the_camera_falls_to_the_floor_and_collects()
        {
            var cam = Level.Go("Camera", Vector3.zero, null, typeof(Camera));
            cam.tag = "MainCamera";
            // With this rotation, the test expects W to move the hero along +x with z unchanged.
            cam.transform.rotation = Quaternion.Euler(30, 90, 0);
            var hero = Make("Hero");
            // While the hero is inactive, the components added below do not wake until
            // SetActive(true). By then all of them exist.
            hero.SetActive(false);
            hero.tag = "Player";
            hero.transform.position = new Vector3(0, 2, 0);
            var animator = Level.Go("Model", Vector3.zero, hero.transform, typeof(Animator), typeof(MatchRotation)).Get<Animator>();
            animator.GetComponent<MatchRotation>().toMatch = cam.transform;
            foreach (var t in new[] { typeof(CharacterController), typeof(PlayerMovement), typeof(InputController), typeof(GravityForCC) })
                hero.AddComponent(t);
            hero.SetActive(true);
            // A fixed seed makes the two random fire speeds the same on every run.
            Random.InitState(1);
            var fire = Make("Fire", typeof(ParticleSystem), typeof(FireSpeed)).GetComponent<ParticleSystem>();
            var fire2 = Make("Fire", typeof(ParticleSystem), typeof(FireSpeed)).GetComponent<ParticleSystem>();
            var coin = Coin(new Vector3(3, -0.5f, 0));
            var kept = Coin(new Vector3(-5, -0.5f, 0));
            // An NPC stands on this coin. The test expects it to stay, so only the hero collects.
            Make("Npc", typeof(CharacterController)).transform.position = kept.transform.position;
            int collected = 0;
            coin.OnCollection += () => collected++;

            EngineLoop.RunFor(1);
            // One second of gravity has brought the hero down to the floor, just under y = 0.
            Assert.InRange(hero.transform.position.y, -0.2f, 0);
            Assert.Equal(cam.transform.rotation, animator.transform.rotation);
            Assert.InRange(fire.playbackSpeed, 0.8f, 1.2f);
            // The two fires get different speeds, both between 0.8 and 1.2.
            Assert.NotEqual(fire.playbackSpeed, fire2.playbackSpeed);
            Input.SetKey(KeyCode.W, true);
            EngineLoop.RunFor(1.5f);
            Assert.True(hero.transform.position.x > 3);
            Assert.Equal(0, hero.transform.position.z, 2);
            // Walking sets the animator's Speed to 4.
            Assert.Equal(4f, animator.GetFloat("Speed"), 2);
            Assert.Equal(1, collected);
            Assert.True(coin == null);
            Assert.True(kept != null);

            hero.GetComponent<PlayerMovement>().CanControl(false);
            var x = hero.transform.position.x;
            EngineLoop.RunFor(0.5f);
            // After CanControl(false), the hero stays exactly in place.
            Assert.Equal(x, hero.transform.position.x);
        }

        [Fact]
        public void P12_a_dropped_collectable_is_tossed_and_fades_out()
        {
            var coin = Coin(new Vector3(0, 1, 0));
            var sprite = coin.GetComponent<SpriteRenderer>();
            EngineLoop.RunFor(4.76f);
            // The coin is about half faded at 4.76 s.
            Assert.InRange(sprite.color.a, 0.4f, 0.6f);
            EngineLoop.RunFor(0.3f);
            // It has been destroyed by 5.06 s.
            Assert.True(coin == null);
        }
    }
}
