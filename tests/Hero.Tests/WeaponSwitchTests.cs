/*
 * Tests the weapon list and the weapon bar. An ammo bonus is picked up and its weapon becomes
 * current, the switch keys move between weapons, and an emptied weapon falls back to the handgun.
 * When the only weapon runs dry, it stays current. Shows checks that the current weapon, the bar's
 * sprite name and the ammo text all agree.
 */
using Assets.Scripts.PlayerItems;
using Bonuses;
using PlayerItems;
using UnityEngine;
using Xunit;

namespace Game.Tests.Hero
{
    public class WeaponSwitchTests : EngineTest
    {
        static void Shows(WeaponType type, string bullets)
        {
            var bar = Object.FindObjectOfType<UI.weaponbar>();
            Assert.Equal(type, GameObject.FindGameObjectWithTag("Player").GetComponent<ItemsList>().CurrentWeapon.CurrentType);
            // The bar's sprite must be named after the WeaponType enum value.
            Assert.Equal(type.ToString(), bar.CurrentWeaponImage.sprite.name);
            Assert.Equal(bullets, bar.BulletsText.text);
        }

        /// <summary>
        /// A one-frame tap, then 0.4 s for the switch to settle before the next check.
        /// </summary>
        static void Key(KeyCode key)
        {
            Input.SetKey(key, true);
            EngineLoop.Frame();
            Input.SetKey(key, false);
            EngineLoop.RunFor(0.4f);
        }

        [Fact]
        public void P4_pick_up_ammo_switch_weapons_and_fall_back_when_empty()
        {
            Level.Armed(typeof(HandGun), typeof(Submachinegun), typeof(ShootGun));
            Shows(WeaponType.Handgun, "\u221E");
            var bonus = Level.Go("Bonus", new Vector3(4, 1), null, typeof(BoxCollider2D), typeof(BonusScript)).Get<BonusScript>();
            bonus.GetComponent<BoxCollider2D>().isTrigger = true;
            bonus.Type = BonusScript.BonusType.Weapon;
            bonus.Weapon = WeaponType.Shootgun;
            bonus.Count = 2;
            Input.SetKey(KeyCode.D, true);
            // Walking right for 0.6 s reaches the bonus at x = 4. It is deactivated and the
            // shotgun becomes current with 2 rounds.
            EngineLoop.RunFor(0.6f);
            Input.SetKey(KeyCode.D, false);
            Assert.False(bonus.gameObject.activeSelf);
            Shows(WeaponType.Shootgun, "2");

            // Minus goes back to the handgun and Equals forward to the shotgun. Alpha1 picks the
            // handgun, and Alpha3 leaves it current.
            Key(KeyCode.Minus);
            Shows(WeaponType.Handgun, "\u221E");
            Key(KeyCode.Equals);
            Shows(WeaponType.Shootgun, "2");
            Key(KeyCode.Alpha1);
            Shows(WeaponType.Handgun, "\u221E");
            Key(KeyCode.Alpha3);
            Shows(WeaponType.Handgun, "\u221E");
            Key(KeyCode.Alpha2);

            Input.SetKey(KeyCode.Z, true);
            // After Alpha2, holding fire for 1.2 s uses up the shotgun's two rounds, and the bar
            // falls back to the handgun.
            EngineLoop.RunFor(1.2f);
            Input.SetKey(KeyCode.Z, false);
            EngineLoop.Frame();
            Assert.Equal(0, Level.Weapon<ShootGun>().Charge);
            Shows(WeaponType.Handgun, "\u221E");
        }

        [Fact]
        public void P4_the_only_weapon_run_dry_stays_current_through_switch_keys()
        {
            // The shotgun is the only weapon and has 1 charge. After firing it and pressing both
            // switch keys, it is still current and shows 0.
            Level.Armed(typeof(ShootGun)).Items.CurrentWeapon.Charge = 1;
            Key(KeyCode.Z);
            Key(KeyCode.Minus);
            Key(KeyCode.Equals);
            Shows(WeaponType.Shootgun, "0");
        }
    }
}
