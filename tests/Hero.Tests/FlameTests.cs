/*
 * Tests the flamethrower that Level.Armed builds from FireGun. The Flamethrower helper first adds
 * two tagged particle emitters and a trigger polygon to the hero prefab, before the new hero is
 * made from it. The first test checks that the flame reaches near targets before far ones, kills
 * with a fire-death effect, spares untagged objects, spends charge and stops when the key is
 * released. The second checks that a flame lit again at once keeps its full width.
 */
using Assets.Scripts.PlayerItems;
using Enemy;
using UnityEngine;
using Xunit;

namespace Game.Tests.Hero
{
    public class FlameTests : EngineTest
    {
        // The hero's flame emitters and the flame's polygon beside the example's flame area.
        static void Flamethrower(Example.LevelScene s)
        {
            // Everything here goes on the prefab, because Armed creates the live hero from the
            // prefab only after this runs.
            var hero = s.HeroPrefab.transform;
            // The tags matter: the tests later find the emitter by the "flameParticle" tag.
            Level.Go("FlameRight", Vector3.zero, hero, typeof(ParticleSystem)).tag = "flameParticle";
            Level.Go("FlameLeft", Vector3.zero, hero, typeof(ParticleSystem)).tag = "flameParticleLeft";
            hero.GetComponent<PlayerShoot>().FlamegunArea.AddComponent<PolygonCollider2D>().isTrigger = true;
        }

        [Fact]
        public void P5_flamethrower_burns_what_its_growing_flame_reaches_and_spends_a_charge_a_second()
        {
            var s = Level.Armed(Flamethrower, "level-1", typeof(FireGun));
            var near = Level.Target("Enemy", new Vector3(6, 4)).Get<EnemyHealth>();
            var far = Level.Target("Enemy", new Vector3(15, 4)).Get<EnemyHealth>();
            // This object has EnemyHealth but the "Untagged" tag. Its health staying at 100 shows
            // the flame picks targets by tag, not by component.
            var prop = Level.Target("Untagged", new Vector3(5, 4)).Get<EnemyHealth>();
            // Only the near target gets the death prefab, so a "FireDeath(Clone)" in the scene
            // proves that its death used it.
            var fireDeath = near.FireDeathEffect = EngineLoop.MakePrefab(new GameObject("FireDeath"));
            var right = GameObject.FindGameObjectWithTag("flameParticle").GetComponent<ParticleSystem>();
            Input.SetKey(KeyCode.Z, true);
            EngineLoop.RunFor(0.26f);
            Assert.True(right.isPlaying);
            // After 0.26 s the target at x=6 is dead while the one at x=15 is untouched. The far
            // one is hurt by 0.46 s, so the flame's reach grows over time.
            Assert.True(near.IsDead);
            Assert.NotNull(GameObject.Find("FireDeath(Clone)"));
            Assert.Equal(100, far.currentHealth);
            EngineLoop.RunFor(0.2f);
            Assert.True(far.currentHealth < 100);
            Assert.Equal(100, prop.currentHealth);
            EngineLoop.RunFor(0.56f);
            // About one second of holding has taken the charge from 300 to 299, and the weapon bar
            // shows the same number.
            Assert.Equal(299, Level.Weapon<FireGun>().Charge);
            Assert.Equal("299", s.WeaponBar.BulletsText.text);
            Input.SetKey(KeyCode.Z, false);
            // A single frame after release is enough for the emitter to stop and the flame area to
            // go inactive.
            EngineLoop.Frame();
            Assert.False(right.isPlaying);
            Assert.False(s.Hero.GetComponent<PlayerShoot>().FlamegunArea.activeSelf);
        }

        [Fact]
        public void P5_a_flame_lit_again_at_once_keeps_its_full_reach_while_held()
        {
            var s = Level.Armed(Flamethrower, "level-1", typeof(FireGun));
            var flame = s.Hero.GetComponent<PlayerShoot>().FlamegunArea.GetComponent<PolygonCollider2D>();
            Input.SetKey(KeyCode.Z, true);
            // Holding for 0.4 s brings the flame to full reach before the short release.
            EngineLoop.RunFor(0.4f);
            Input.SetKey(KeyCode.Z, false);
            EngineLoop.RunFor(0.1f);
            Input.SetKey(KeyCode.Z, true);
            // On every one of the 20 frames after relighting, the collider is 19.5 units wide. The
            // flame does not restart short.
            for (var frame = 0; frame < 20; frame++)
            {
                EngineLoop.Frame();
                Assert.Equal(19.5f, flame.bounds.size.x);
            }
        }
    }
}
