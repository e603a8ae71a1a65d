/*
 * Tests platformer movement. The hero stays still while Transitions is frozen, then runs, turns,
 * jumps and lands, crouches without moving and aims up. A theory checks that down plus jump drops
 * the hero through a platform only when it is tagged "oneway", and that the platform's effector
 * mask is the same afterward.
 */
using Assets.Scripts.Camera;
using Assets.Scripts.Enums;
using UnityEngine;
using Xunit;

namespace Game.Tests.Hero
{
    public class MovementTests : EngineTest
    {
        [Fact]
        public void P1_hero_waits_frozen_then_runs_jumps_crouches_and_aims()
        {
            // Before the first Start, the extra action puts an inactive Dialog with a
            // Dialogs.Controller onto Transitions.
            var s = Level.Build(() =>
            {
                var dialog = new GameObject("Dialog");
                dialog.SetActive(false);
                Transitions.Self.DialogController = dialog.AddComponent<Dialogs.Controller>();
            });
            var hero = s.Hero.transform;
            var hc = s.HeroController;
            Input.SetKey(KeyCode.RightArrow, true);
            EngineLoop.RunFor(0.5f);
            Assert.True(hc.grounded);
            // The hero is on the ground but, while frozen, has not moved despite the right arrow.
            Assert.Equal(0f, hero.position.x, 2);

            Transitions.Self.UnFreeze();
            EngineLoop.RunFor(0.5f);
            Assert.True(hero.position.x > 2);
            Input.SetKey(KeyCode.RightArrow, false);
            Press(KeyCode.A, 3);
            // Three A presses leave the hero facing left.
            Assert.True(hc.FacingLeft);

            Input.SetKey(KeyCode.Space, true);
            EngineLoop.RunFor(0.4f);
            // After 0.4 s of holding Space the hero is still near y = 3. By 0.8 s it is above 5.
            Assert.Equal(3f, hero.position.y, 1);
            EngineLoop.RunFor(0.4f);
            Assert.True(hero.position.y > 5);
            Input.SetKey(KeyCode.Space, false);
            EngineLoop.RunFor(2);
            Assert.True(hc.grounded);
            // The jump ends back on the ground at about the starting height of 3.
            Assert.Equal(3f, hero.position.y, 1);

            var x = hero.position.x;
            Input.SetKey(KeyCode.DownArrow, true);
            Input.SetKey(KeyCode.RightArrow, true);
            EngineLoop.RunFor(0.5f);
            Assert.True(hc.IsSit);
            // Down plus right gives a crouch with no sideways movement.
            Assert.Equal(x, hero.position.x, 2);
            Input.SetKey(KeyCode.DownArrow, false);
            Input.SetKey(KeyCode.RightArrow, false);
            Input.SetKey(KeyCode.UpArrow, true);
            EngineLoop.RunFor(0.2f);
            // Up alone sets the aim to Up.
            Assert.Equal(AimDirection.Up, hc.AimDirection);
        }

        [Theory]
        [InlineData("oneway", 3f)]
        [InlineData("Untagged", 8f)]
        public void P1_down_and_jump_drop_through_a_one_way_platform_only(string tag, float y)
        {
            var s = Level.Build();
            // The platform's top sits at y = 5 and it spans 10 units around x = 0. The hero starts
            // above it at y = 8.
            var platform = Level.Ground(0, 5, 10, tag);
            var effector = platform.AddComponent<PlatformEffector2D>();
            effector.colliderMask = LayerMask.GetMask("ememy", "player");
            s.Hero.transform.position = new Vector3(0, 8);
            EngineLoop.RunFor(0.5f);
            Input.SetKey(KeyCode.DownArrow, true);
            Input.SetKey(KeyCode.Space, true);
            EngineLoop.RunFor(1);
            // A "oneway" platform ends with the hero near y = 3. An untagged one ends near y = 8.
            Assert.Equal(y, s.Hero.transform.position.y, 1);
            // The collider mask still matches its value before the drop.
            Assert.Equal(LayerMask.GetMask("ememy", "player"), effector.colliderMask);
        }
    }
}
