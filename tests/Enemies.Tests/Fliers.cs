/*
 * Tests three flying enemies against a hero they track or ignore. Flier and Gull build
 * gravity-free enemies with fixed speeds in place of random ones, so positions after a given run
 * time are predictable. The tests then advance time and check positions, animator flags, dropped
 * bombs, hero health and kills.
 */
using System.Linq;
using Assets.Scripts.Enemy.Flying;
using Assets.Scripts.Statistic;
using Enemy;
using Enemy.Flying;
using Spine.Unity;
using UnityEngine;
using Xunit;

namespace Game.Tests.Enemies
{
    public class Fliers : EnemyTest
    {
        static GameObject Flier(float x, float y, params System.Type[] types)
        {
            // EnemyHealth and a Rigidbody2D are always appended; the given types must include
            // components found as EnemyFly and FlyingAttack, because both are fetched and set
            // without a null check.
            var e = Enemy(x, y, types.Append(typeof(EnemyHealth)).Append(typeof(Rigidbody2D)).ToArray());
            e.GetComponent<Rigidbody2D>().gravityScale = 0;
            var fly = e.GetComponent<EnemyFly>();
            fly.RandomizeSpeed = false;
            fly.MoveSpeed = 10;
            fly.Animator = Anim(e);
            e.GetComponent<FlyingAttack>().anim = Anim(e);
            return e;
        }

        [Fact]
        public void E9_flier_follows_the_hero_drops_its_bomb_once_above_him_and_flies_away()
        {
            StillHero(100);
            var fish = Prefab("Fish");
            // Two fliers start 10 units either side of the hero at x 100; the right one is hit
            // after the first frame so its run can be compared with the unhurt one's.
            var (e, hit) = (Flier(90, 13, typeof(EnemyFly), typeof(FlyingAttack)), Flier(110, 13, typeof(EnemyFly), typeof(FlyingAttack)));
            foreach (var f in new[] { e, hit })
            {
                f.GetComponent<FlyingAttack>().bomb = fish;
                f.SetActive(true);
            }
            EngineLoop.Frame();
            hit.GetComponent<EnemyHealth>().TakeDamage(10);
            EngineLoop.RunFor(0.5f);
            Assert.Equal(13, e.transform.position.y, 1);
            Assert.Equal(0, Count("Fish"));
            EngineLoop.RunFor(1.5f);
            // By 2 s one bomb has dropped from y 13, and both fliers have kept moving right, the
            // left one up near the hero's x.
            Assert.Equal(13 - 3.7f, Object.FindObjectsOfType<Transform>().Single(t => t.name == "Fish(Clone)").position.y, 1);
            Assert.True(Anim(e).GetBool("NoBomb"));
            Assert.True(e.transform.position.x > 99 && hit.transform.position.x > 110);
            EngineLoop.RunFor(5);
            // Five seconds later both fliers are gone, but the single bomb clone stays, so the hit
            // flier dropped none.
            Assert.True(e == null && hit == null);
            Assert.Equal(1, Count("Fish"));
        }

        [Fact]
        public void E9_kamikaze_balloon_takes_a_skin_falls_on_the_hero_and_dies_on_the_ground()
        {
            var hero = StillHero(0);
            Wall(0, -2, 20, 1);
            var e = Flier(0.5f, 6, typeof(CamicazeEnemyFly), typeof(CamicazeFlyingAttack), typeof(CamicazeBomb), typeof(CamicazeSkinSelector));
            e.GetComponent<CamicazeEnemyFly>().MoveSpeed = 2;
            e.GetComponent<CamicazeBomb>().enabled = false; // as the prefab holds it: the drop switches it on
            e.GetComponent<CamicazeFlyingAttack>().attackAudioList = new AudioClip[0];
            e.GetComponent<CamicazeBomb>().fallAudio = Shout;
            var skeleton = Anim(e).gameObject.AddComponent<SkeletonAnimator>().Skeleton;
            e.SetActive(true);
            EngineLoop.RunFor(0.5f);
            // Within 0.5 s a skin is chosen from the four balloon skins, the slot skin matches it,
            // and the hero is still untouched.
            Assert.Contains(skeleton.SkinName, new[] { "ballon_red", "ballon_green", "ballon_blue", "ballon_brown" });
            Assert.Equal(skeleton.SkinName, skeleton.SlotsSkinName);
            Assert.Equal(100, Health(hero));
            EngineLoop.RunFor(3);
            Assert.True(Anim(e).GetBool("Hit"));
            // By 3.5 s the balloon has hit: the hero has lost 15, Shout has played twice and he is
            // knocked down.
            Assert.Equal(85, Health(hero));
            Assert.Equal(2, Plays(Shout));
            Assert.True(hero.GetComponent<Animator>().GetBool("FallDown"));
            EngineLoop.RunFor(3);
            Assert.True(e == null);
        }

        [Fact]
        public void E10_gull_crosses_the_level_zigzags_and_dies_only_on_a_destroying_touch()
        {
            // Hard is set after the base constructor's reset to Normal.
            Statistic.Statistic.Difficulty = Manager.DifficultyLevel.Hard;
            Hero(100);
            var killer = Wall(-3, 0, 1, 4);
            killer.tag = "enemydestroybytouch";
            Wall(-3, 40, 1, 4);
            // Gull 0 flies into the wall tagged "enemydestroybytouch", gull 2 into a plain wall at
            // y 40, and gull 1 at y 20 zigzags in open air.
            var gulls = new[] { Gull(0, 0, false), Gull(0, 20, true), Gull(0, 40, false) };
            float low = 20, high = 20;
            for (var i = 0; i < 400; i++)
            {
                EngineLoop.Frame();
                // The extremes are tracked frame by frame; over 400 frames gull 1 swings about 5
                // units either side of 20.
                low = Mathf.Min(low, gulls[1].transform.position.y);
                high = Mathf.Max(high, gulls[1].transform.position.y);
            }
            Assert.True(gulls[0] == null);
            // Only the gull destroyed by touch counts as a kill; gull 2 keeps its full 100 health
            // after meeting the plain wall.
            Assert.Equal(1, TempStatisticInfo.EnemyKills);
            Assert.InRange(low, 14.8f, 15.1f);
            Assert.InRange(high, 24.9f, 25.2f);
            Assert.True(gulls[1].transform.position.x < -20);
            Assert.Equal(100, gulls[2].GetComponent<EnemyHealth>().currentHealth);
        }

        static GameObject Gull(float x, float y, bool zigzag)
        {
            var e = Enemy(x, y, typeof(FlyingLevelGull), typeof(EnemyHealth), typeof(Rigidbody2D), typeof(BoxCollider2D));
            e.GetComponent<Rigidbody2D>().gravityScale = 0;
            var gull = e.GetComponent<FlyingLevelGull>();
            gull.RandomizeSpeed = false;
            gull.MoveSpeed = 5;
            gull.HasVerticalDimension = zigzag;
            e.SetActive(true);
            return e;
        }
    }
}
