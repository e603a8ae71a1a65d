/*
 * Follows the hero with a ProCamera2D bottom boundary of -5 around a CameraPositionChanger zone at
 * x 10. Leaving the zone rightwards turns the boundary off, so the camera can drop below -9.
 * Leaving leftwards turns it back on, and the camera settles at y 0. A foe crossing the edge
 * changes nothing, and LevelManager.InitializeItem switches the boundary back on.
 */
using Assets.Scripts.Things.Level4Bug;
using Com.LuisPedroFonseca.ProCamera2D;
using Manager;
using UnityEngine;
using Xunit;

namespace Game.Tests.Things
{
    public class T14CameraLimit : ThingsTest
    {
        [Fact]
        public void T14_leaving_the_zone_rightwards_drops_the_camera_floor_and_leftwards_or_a_spawn_restores_it()
        {
            var cam = Cam(typeof(ProCamera2DNumericBoundaries));
            var limit = cam.GetComponent<ProCamera2DNumericBoundaries>();
            limit.UseBottomBoundary = true;
            limit.BottomBoundary = -5;
            var hero = Hero(10, 0);
            ProCamera2D.Instance.AddCameraTarget(hero.transform);
            var zone = Thing<CameraPositionChanger>(10, 0, 2);
            zone.Camera = cam;
            var foe = Foe(10, 0);
            EngineLoop.Frame();

            MoveTo(hero, 12, -10);
            EngineLoop.RunFor(3f);
            Assert.False(limit.UseBottomBoundary);
            Assert.True(cam.transform.position.y < -9);
            MoveTo(foe, 8, 0);
            EngineLoop.Frame();
            Assert.False(limit.UseBottomBoundary);

            // Stepping back inside first makes the next move a fresh exit to the left.
            MoveTo(hero, 10, 0);
            EngineLoop.Frame();
            MoveTo(hero, 8, -10);
            EngineLoop.RunFor(3f);
            Assert.True(limit.UseBottomBoundary);
            Assert.Equal(0, cam.transform.position.y, 3);

            // The boundary is switched off by hand, so only InitializeItem can account for it
            // coming back on.
            limit.UseBottomBoundary = false;
            Make("Level").AddComponent<LevelManager>().InitializeItem(Prefab("Medkit"), 0, 0, "");
            Assert.True(limit.UseBottomBoundary);
        }
    }
}
