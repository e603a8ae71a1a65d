/*
 * Tests the minigun's spin-up, firing, shell ejection, animator states and effect on the hero's
 * speed. It also tests that releasing the trigger mid spin-up starts over, that an empty minigun
 * never spins, and that the Submachinegun and FlyAK keep a steady rate except for one back-to-back
 * pair of shots. Shots are counted as live Shoot objects.
 */
using Assets.Scripts.PlayerItems;
using Assets.Scripts.Things;
using UnityEngine;
using Xunit;

namespace Game.Tests.Hero
{
    public class MinigunTests : EngineTest
    {
        static int Bullets => Level.Shots.Length;

        [Fact]
        public void P6_minigun_spins_up_then_fires_and_ejects_shells_and_slows_the_hero()
        {
            var s = Level.Armed(typeof(MachineGun));
            var animator = s.Hero.GetComponentInChildren<Animator>();
            Input.SetKey(KeyCode.Z, true);
            // No bullet has appeared and MinigunState is still 0 after 0.46 s. It turns 1 by 0.56
            // s.
            EngineLoop.RunFor(0.46f);
            Assert.Equal(0, Bullets);
            Assert.Equal(0, animator.GetInteger("MinigunState"));
            EngineLoop.RunFor(0.1f);
            Assert.Equal(1, animator.GetInteger("MinigunState"));
            EngineLoop.RunFor(0.4f);
            Assert.True(Bullets >= 3);
            // Each bullet costs one charge from the starting 300.
            Assert.Equal(300 - Bullets, Level.Weapon<MachineGun>().Charge);
            // Firing has ejected at least one shell.
            Assert.NotNull(Object.FindObjectOfType<Sleeve>());
            EngineLoop.RunFor(0.2f);
            // About 1.16 s of holding has reached state 2.
            Assert.Equal(2, animator.GetInteger("MinigunState"));
            Input.SetKey(KeyCode.Z, false);
            Input.SetKey(KeyCode.D, true);
            EngineLoop.RunFor(0.5f);
            Assert.Equal(0, animator.GetInteger("MinigunState"));
            Assert.Equal(4f, s.HeroController.heroSpeed);
            // Once the trigger is released and the hero walks, the state goes back to 0 and speed
            // and velocity both read 4.
            Assert.Equal(4f, s.Hero.GetComponent<Rigidbody2D>().velocity.x, 1);
        }

        [Fact]
        public void P6_a_trigger_released_during_spin_up_spins_up_again_next_time()
        {
            Level.Armed(typeof(MachineGun));
            Input.SetKey(KeyCode.Z, true);
            EngineLoop.RunFor(0.2f);
            Input.SetKey(KeyCode.Z, false);
            // The trigger is released after 0.2 s of spin-up.
            EngineLoop.RunFor(0.1f);
            Input.SetKey(KeyCode.Z, true);
            EngineLoop.RunFor(0.4f);
            // Even 0.4 s after pressing again there is no shot, so the spin-up restarted instead
            // of carrying over the earlier 0.2 s.
            Assert.Equal(0, Bullets);
            EngineLoop.RunFor(0.4f);
            Assert.NotEqual(0, Bullets);
        }

        [Fact]
        public void P6_an_empty_minigun_does_not_even_spin_up()
        {
            // The minigun is given zero ammo. Fire is then held for a second.
            Level.Armed(typeof(HandGun), typeof(MachineGun)).Items.Add(PlayerItems.WeaponType.Machinegun, 0);
            Input.SetKey(KeyCode.Z, true);
            EngineLoop.RunFor(1);
            Assert.Equal(0, Bullets);
            // No pending Invoke on the MachineGun means the spin-up was never started.
            Assert.False(Level.Weapon<MachineGun>().IsInvoking());
        }

        [Theory]
        [InlineData(typeof(Submachinegun))]
        [InlineData(typeof(FlyAK))]
        public void P6_rifle_fires_the_twenty_first_and_twenty_second_shots_back_to_back(System.Type rifle)
        {
            var gun = Level.Armed(rifle).Items.CurrentWeapon;
            var shotFrames = new System.Collections.Generic.List<int>();
            Input.SetKey(KeyCode.Z, true);
            // Logs the frame number of each drop in charge until 23 shots have been seen.
            for (int frame = 0; shotFrames.Count < 23; frame++)
            {
                var charge = gun.Charge;
                EngineLoop.Frame();
                if (gun.Charge < charge) shotFrames.Add(frame);
            }
            for (int i = 1; i < 23; i++)
                Assert.True(i == 21 ? shotFrames[i] - shotFrames[i - 1] == 1 : shotFrames[i] - shotFrames[i - 1] >= 5);
        }
    }
}
