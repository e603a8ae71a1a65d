/*
 * Builds the flying level through Armed with an FlyAK. The Flying helper turns the GameManager
 * prefab into a FlyingLevel with two bounds 32 units apart that scroll at speed 5, adds camera
 * boundary components, and swaps PlayerShoot for HeroFlyController. The test checks that the
 * bounds scroll and the camera's numeric boundaries follow them, that scrolling stops during a
 * dialog and a freeze, that the hero flies and shoots, and that a respawn puts the bounds back.
 */
using Assets.Scripts.Camera;
using Assets.Scripts.PlayerItems;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using Xunit;

namespace Game.Tests.Hero
{
    public class FlyingTests : EngineTest
    {
        // The flying level's parts: a GameManager that scrolls two bounds, the camera's bounds, a hero that flies
        // and shoots by HeroFlyController in place of PlayerShoot.
        static void Flying(Example.LevelScene s)
        {
            var level = s.GameManagerPrefab.AddComponent<FlyingLevel>();
            level.Boundaries = new[] { Level.Go("LeftBound", new Vector3(-16, 0)), Level.Go("RightBound", new Vector3(16, 0)) };
            level.ScrollSpeed = 5;
            s.Camera.AddComponent<ProCamera2DNumericBoundaries>();
            // The geometry boundaries start disabled here, yet the test expects them enabled on
            // the live camera after loading.
            s.Camera.AddComponent<ProCamera2DGeometryBoundaries>().enabled = false;
            // PlayerShoot is removed, so HeroFlyController is the hero's only shooting script.
            Object.Destroy(s.HeroPrefab.GetComponent<PlayerShoot>());
            s.HeroPrefab.AddComponent<HeroFlyController>().animator = s.HeroPrefab.GetComponentInChildren<Animator>();
            s.HeroPrefab.GetComponent<Player.HeroController>().IsFly = true;
        }

        [Fact]
        public void P10_flying_level_scrolls_its_bounds_and_camera_while_the_hero_flies_and_shoots()
        {
            var s = Level.Armed(Flying, "level-flying", typeof(FlyAK));
            var left = GameObject.Find("LeftBound").transform;
            var camera = Camera.main;
            var bounds = camera.GetComponent<ProCamera2DNumericBoundaries>();
            Assert.True(camera.GetComponent<ProCamera2DGeometryBoundaries>().enabled);
            EngineLoop.RunFor(1);
            var x = left.position.x;
            // Moving right at 5 units a second from -16 gives about -16 + 5 × 1 = -11 after one
            // second. The range allows for start-up timing.
            Assert.InRange(x, -12, -10);
            // The right bound stays 32 units ahead of the left, as it started: 16 − (−16).
            Assert.Equal(x + 32, GameObject.Find("RightBound").transform.position.x, 3);
            Assert.True(bounds.UseLeftBoundary && bounds.UseRightBoundary);
            // The camera's left limit follows the left bound's current x.
            Assert.Equal(left.position.x, bounds.LeftBoundary);

            Dialogs.Controller.IsActive = true;
            EngineLoop.RunFor(0.5f);
            // The bound did not move while the dialog was active.
            Assert.Equal(x, left.position.x);
            Dialogs.Controller.IsActive = false;
            Transitions.Self.Freeze();
            EngineLoop.RunFor(0.5f);
            // It also did not move while Transitions was frozen.
            Assert.Equal(x, left.position.x);

            Transitions.Self.UnFreeze();
            var hero = s.Hero.transform;
            var start = hero.position;
            Input.SetKey(KeyCode.W, true);
            Input.SetKey(KeyCode.D, true);
            Input.SetKey(KeyCode.Z, true);
            EngineLoop.RunFor(0.5f);
            // Holding W and D for 0.5 s must carry the hero more than two units both up and right.
            Assert.True(hero.position.x > start.x + 2 && hero.position.y > start.y + 2);
            Assert.NotEmpty(Level.Shots);
            Assert.True(Level.Weapon<FlyAK>().Charge < 300);

            s.LevelManager.RespawnPlayer();
            // A respawn resets the left bound to its starting x of -16.
            Assert.Equal(-16, left.position.x);
        }
    }
}
