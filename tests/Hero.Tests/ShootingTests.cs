/*
 * Checks each weapon's first bullet position and how many shots 15 frames of holding fire produce.
 * It also checks that the pause key stops shooting until pressed again.
 */
using System;
using Assets.Scripts.PlayerItems;
using UnityEngine;
using Xunit;

namespace Game.Tests.Hero
{
    public class ShootingTests : EngineTest
    {
        [Theory]
        [InlineData(typeof(HandGun), 3.2f, 5.9f, 1)]
        [InlineData(typeof(Fist), 3.1f, 5f, 1)]
        [InlineData(typeof(Blaster), 3.2f, 5.3f, 1)]
        [InlineData(typeof(Hypnoshit), 3.2f, 5.9f, 1)]
        [InlineData(typeof(Bazooka), 5.5f, 6f, 1)]
        [InlineData(typeof(ShootGun), 4f, 5.5f, 1)]
        [InlineData(typeof(Submachinegun), 4f, 5.2f, 3)]
        [InlineData(typeof(FlyAK), 4f, 5.1f, 3)]
        public void P2_fire_key_shoots_the_current_weapon_at_its_offset_and_rate(Type weapon, float x, float y, int shots)
        {
            Level.Armed(weapon);
            Input.SetKey(KeyCode.Z, true);
            // A single frame of holding fire is enough for the first bullet to appear at the
            // weapon's offset.
            EngineLoop.Frame();
            var bullet = Level.Shots[0].transform.position;
            Assert.Equal(x, bullet.x, 3);
            Assert.Equal(y, bullet.y, 3);
            EngineLoop.Frames(14);
            // Across 15 frames in total, most weapons fire once, while Submachinegun and FlyAK
            // fire three times.
            Assert.Equal(shots, Level.Shots.Length);
        }

        [Fact]
        public void P2_no_shot_while_the_game_is_paused()
        {
            Level.Build();
            Press(KeyCode.Escape);
            // While paused, ten Z presses produce no shot.
            Press(KeyCode.Z, 10);
            Assert.Empty(Level.Shots);
            Press(KeyCode.Escape);
            Press(KeyCode.Z);
            // After unpausing, one press gives exactly one shot.
            Assert.Single(Level.Shots);
        }
    }
}
