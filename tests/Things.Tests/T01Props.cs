/*
 * Tests for blastable props built by Prop: each has an Animator with Explode, Refresh and Damage
 * triggers, an active intact collider child and an inactive wreck child. The tests check when
 * these swap, what the blast hurts, and what a respawn or Reset restores. Debris adds a
 * DestroyExplosion with a Debris prefab and an area collider, and Pieces counts that prefab's
 * copies under a prop.
 */
using System.Linq;
using Assets.Scripts.Interfaces;
using Assets.Scripts.Things;
using Assets.Scripts.Things.Blasted;
using Things.Effects;
using UnityEngine;
using Xunit;

namespace Game.Tests.Things
{
    public class T01Props : ThingsTest
    {
        static T Prop<T>(out GameObject intact, out GameObject wreck) where T : BlastedObject
        {
            var go = Make(typeof(T).Name);
            go.tag = "Enemy";
            var p = go.AddComponent<T>();
            p.Animator = Anim(go, "Explode", "Refresh", "Damage");
            intact = Child(go, "gasBalloonCollider", typeof(BoxCollider2D));
            wreck = Child(go, "gasExplosedCollider", typeof(BoxCollider2D));
            // The wreck starts inactive, so the tests can watch the intact and wreck colliders
            // swap.
            wreck.SetActive(false);
            return p;
        }

        static DestroyExplosion Debris(GameObject go)
        {
            var d = go.AddComponent<DestroyExplosion>();
            d.ExplosionEffect = Prefab("Debris");
            d.ExploitedArea = Child(go, "area", typeof(BoxCollider2D)).GetComponent<BoxCollider2D>();
            return d;
        }

        /// <summary>
        /// Counts only transforms named Debris(Clone), the name an instantiated copy of the Debris
        /// prefab gets.
        /// </summary>
        static int Pieces(Component c) => c.GetComponentsInChildren<Transform>().Count(t => t.name == "Debris(Clone)");

        [Fact]
        public void T1_balloon_blasts_once_after_a_second_hurting_enemies_within_9_and_the_respawn_restores_it()
        {
            var b = Prop<BallonScript>(out var intact, out var wreck);
            var boom = Clip("boom");
            b.ExplosionAudio = new[] { boom };
            var near = Foe(8, 0);
            var far = Foe(12, 0, "Far");
            var level = Level(Hero(-30, 0));
            EngineLoop.Frame();

            ((IHealth)b).TakeDamage(30);
            Assert.True(b.IsDead);
            Assert.True(b.Animator.GetBool("Explode"));
            EngineLoop.RunFor(0.9f);
            Assert.True(intact.activeSelf);
            EngineLoop.RunFor(0.3f);
            Assert.False(intact.activeSelf);
            Assert.True(wreck.activeSelf);
            Assert.Equal(1, Playing(boom));
            // The foe at x 8 is destroyed and the one at x 12 keeps 100, matching the radius of 9
            // in the test name.
            Assert.True(near == null);
            Assert.Equal(100, far.Left);
            Assert.True(b != null); // its Explosion is no grenade

            // The trigger is cleared first, so the next check proves that a hit on a dead prop
            // sets no Damage trigger and Left stays 0.
            b.Animator.ResetTrigger("Damage");
            b.TakeDamage(10, DeathType.NotSet);
            Assert.Equal(0, b.Left);
            Assert.False(b.Animator.GetBool("Damage"));

            // RespawnPlayer brings the prop back: alive, 30 Left, intact shown, wreck hidden,
            // Refresh set.
            level.RespawnPlayer();
            Assert.False(b.IsDead);
            Assert.Equal(30, b.Left);
            Assert.True(intact.activeSelf && !wreck.activeSelf);
            Assert.True(b.Animator.GetBool("Refresh"));
        }

        [Fact]
        public void T1_toilet_and_wall_burst_into_debris_for_a_second_and_reset_restores_them()
        {
            var toilet = Prop<ToiletBlast>(out var intact, out var wreck);
            toilet.ExplosionAudio = new[] { Clip() };
            toilet.ActiveCollider = intact;
            toilet.DisableCollider = wreck;
            toilet.gameObject.AddComponent<ExplosionNew>();
            var tDebris = Debris(toilet.gameObject);
            var victim = Foe(1.5f, 0);

            var wallGo = Make("Wall");
            var wall = wallGo.AddComponent<BlastedWall>();
            wall.Collider = Child(wallGo, "solid", typeof(BoxCollider2D));
            // UseWith is a separate object that the wall hides together with its solid collider
            // when blasted.
            wall.UseWith = Make("Sign");
            var wDebris = Debris(wallGo);
            MoveTo(wall, 50, 0);
            EngineLoop.Frame();

            toilet.TakeDamage(40, DeathType.NotSet);
            wall.TakeDamage(40, DeathType.NotSet);
            Assert.False(wall.Collider.activeSelf || wall.UseWith.activeSelf);
            // The wall's blast also writes 1 under the Achievment_Secret2 PlayerPrefs key.
            Assert.Equal(1, PlayerPrefs.GetInt("Achievment_Secret2"));
            // Timeline after both hits: by 0.5 s the victim at x 1.5 is gone and debris exists
            // while the toilet is still intact; by 1.1 s its colliders have swapped; by 3.2 s all
            // debris under both objects is gone.
            EngineLoop.RunFor(0.5f);
            Assert.True(victim == null);
            Assert.True(Pieces(toilet) > 0 && Pieces(wall) > 0);
            Assert.True(intact.activeSelf);
            EngineLoop.RunFor(0.6f);
            Assert.False(intact.activeSelf);
            Assert.True(wreck.activeSelf);
            EngineLoop.RunFor(2.1f);
            Assert.Equal(0, Pieces(toilet) + Pieces(wall));

            // Reset, not a respawn, restores both: colliders and UseWith back on, and the toilet's
            // Left back to 30.
            toilet.Reset();
            wall.Reset();
            Assert.True(intact.activeSelf && !wreck.activeSelf);
            Assert.True(wall.Collider.activeSelf && wall.UseWith.activeSelf);
            Assert.Equal(30, toilet.Left);
        }
    }
}
