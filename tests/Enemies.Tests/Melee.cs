/*
 * Tests ground enemies that attack at close range: a melee minion, a fireman that steps and burns,
 * a pitcher that throws bombs, and a swing under a patrol plugin or Think. Each test builds its
 * enemy from Enemy and Sighted, or with a set range for the pitchers, and injects the scene where
 * the code needs it. It then advances time and, in place of the clips, sends the body's
 * animation-event messages such as hit, step and attack_start by hand, checking hero health,
 * facing, positions and spawned objects.
 */
using System.Linq;
using Assets.Scripts.Enemy;
using Assets.Scripts.Enemy.Fire;
using Assets.Scripts.Enemy.Minions;
using Assets.Scripts.Statistic;
using Enemy;
using Enemy.Moving.Step;
using Things.Explosive;
using UnityEngine;
using Xunit;

namespace Game.Tests.Enemies
{
    public class Melee : EnemyTest
    {
        [Fact]
        public void E6_melee_enemy_swings_at_a_hero_in_sight_hurts_him_on_the_hit_clip_and_a_kamikaze_blows_up()
        {
            var hero = Hero(2);
            var e = Enemy(0, 0, typeof(EnemyHealth), typeof(EnemyAttack));
            var attack = Sighted(e.GetComponent<EnemyAttack>(), 3);
            var body = attack.anim.gameObject;
            body.AddComponent<MinionAnimationEvents>();
            e.SetActive(true);
            Inject();
            EngineLoop.RunFor(1);
            // The hero stands 2 units off, inside the 3-unit reach: the swing starts within 1 s,
            // but only the hit message takes off the 10 points.
            Assert.True(attack.anim.GetBool("Hit"));
            Assert.Equal(100, Health(hero));
            body.SendMessage("hit");
            Assert.Equal(90, Health(hero));
            hero.transform.position = new Vector3(10, 0);
            // A frame lets the enemy see the hero, now 10 units off, so the next hit message does
            // nothing.
            EngineLoop.Frame();
            body.SendMessage("hit");
            Assert.Equal(90, Health(hero));

            // As a kamikaze with a 30-damage bomb the enemy blows up beside the hero: 90 becomes
            // 60, and the enemy is destroyed and counted as one kill.
            attack.Camikaze = true;
            attack.Bomb = Prefab("Bomb", typeof(Explosion));
            attack.Bomb.GetComponent<Explosion>().MaxDamage = 30;
            hero.transform.position = new Vector3(2, 0);
            EngineLoop.RunFor(1.5f);
            Assert.Equal(60, Health(hero));
            Assert.True(e == null);
            Assert.Equal(1, TempStatisticInfo.EnemyKills);
        }

        [Fact]
        public void E7_fireman_steps_on_its_clip_turns_to_the_hero_and_burns_him_in_sight()
        {
            var hero = Hero(10);
            var e = Fireman(false);
            var body = Anim(e).gameObject;
            EngineLoop.RunFor(0.1f);
            Assert.Equal(4, Anim(e).GetFloat("Speed"));
            // Movement comes on the step message: afterwards the fireman is 2.5 to 3.5 units on,
            // still about 7 from the hero, so the hit does nothing.
            body.SendMessage("step");
            EngineLoop.RunFor(0.5f);
            Assert.InRange(e.transform.position.x, 2.5f, 3.5f);
            body.SendMessage("hit");
            Assert.Equal(100, Health(hero));

            hero.transform.position = new Vector3(1, 0);
            // With the hero at x 1, behind the fireman at about 3, a step turns it 180 degrees;
            // the hit then burns 10, and burning goes on over the next 2.5 s.
            body.SendMessage("step");
            Assert.Equal(180, e.transform.eulerAngles.y, 1);
            EngineLoop.RunFor(0.3f);
            body.SendMessage("hit");
            Assert.Equal(90, Health(hero));
            EngineLoop.RunFor(2.5f);
            Assert.True(Health(hero) < 90);
        }

        [Fact]
        public void E7_a_standing_fireman_turns_to_a_close_hero_only_between_attack_start_and_attack_stop()
        {
            var hero = Hero(-2);
            var e = Fireman(true);
            // Without attack_start, three frames leave it facing 0 even with the hero behind it at
            // -2.
            EngineLoop.Frames(3);
            Assert.Equal(0, e.transform.eulerAngles.y, 1);
            Anim(e).SendMessage("attack_start");
            EngineLoop.Frame();
            Assert.Equal(180, e.transform.eulerAngles.y, 1);
            Anim(e).SendMessage("attack_stop");
            // After attack_stop the hero moves to the other side at x 2, but the fireman keeps
            // facing 180.
            hero.transform.position = new Vector3(2, 0);
            EngineLoop.Frames(3);
            Assert.Equal(180, e.transform.eulerAngles.y, 1);
        }

        static GameObject Fireman(bool staying)
        {
            var e = Enemy(0, 0, typeof(EnemyHealth), typeof(Chasing), typeof(FireManAttack), typeof(StepMoving));
            var chase = e.GetComponent<Chasing>();
            chase.Animator = Anim(e);
            chase.RandomizeSpeed = false;
            chase.IsStaying = staying;
            e.GetComponent<StepMoving>().MoveSpeed = 10;
            var body = Sighted(e.GetComponent<FireManAttack>(), 3).anim.gameObject;
            body.AddComponent<FiremanAnimationEvents>();
            body.AddComponent<StepMovingEvents>();
            e.SetActive(true);
            Inject();
            return e;
        }

        [Fact]
        public void E8_pitcher_closes_in_and_throws_at_the_hero_unless_a_wall_is_between_or_sets_off_its_explosive()
        {
            var hero = Hero(20);
            var wall = Wall(10, 0, 0.5f, 10);
            var bomb = Prefab("Bomb", typeof(Rigidbody2D));
            bomb.GetComponent<Rigidbody2D>().gravityScale = 0;
            var e = Pitcher(0, 14);
            e.GetComponent<EnemyPitch>().bomb = bomb;
            e.GetComponent<EnemyPitch>().ToHero = true;
            e.SetActive(true);
            EngineLoop.RunFor(3);
            // The wall at x 10 blocks the line to the hero, so the pitcher stops about 13 short of
            // him and throws nothing.
            Assert.InRange(20 - e.transform.position.x, 12.9f, 13.1f);
            Assert.Equal(0, Count("Bomb"));

            wall.SetActive(false);
            EngineLoop.RunFor(1);
            var thrown = Object.FindObjectsOfType<Rigidbody2D>().Single(b => b.name == "Bomb(Clone)");
            // With the wall gone, one bomb is thrown within 1 s, moving up and toward the hero.
            Assert.True(thrown.velocity.x > 0 && thrown.velocity.y > 0);

            // The second pitcher's reach points 8 units toward -x, and it carries a Grenade-type
            // ExplosiveObject.
            var p = Pitcher(23, -8);
            var explosive = p.AddComponent<ExplosiveObject>();
            explosive.explosiveType = ExplosiveTypes.Grenade;
            explosive.explosiveableObject = Prefab("Grenade");
            p.SetActive(true);
            EngineLoop.RunFor(1);
            Assert.Equal(4, Object.FindObjectsOfType<Transform>().Single(t => t.name == "Grenade(Clone)").position.y);
            // Within 1 s a Grenade clone stands at y 4 and the pitcher has moved to about x 25.
            Assert.InRange(p.transform.position.x, 24.9f, 25.2f);
        }

        static GameObject Pitcher(float x, float range)
        {
            var e = Enemy(x, 0, typeof(EnemyHealth), typeof(PitcherChase), typeof(EnemyPitch));
            var chase = e.GetComponent<PitcherChase>();
            chase.Animator = Anim(e);
            chase.RandomizeSpeed = false;
            // The chase sight starts and ends at the root, while the pitch's reach ends at
            // AttackEnd, placed range units along local x.
            chase.sightStart = chase.sightEnd = e.transform;
            var pitch = e.GetComponent<EnemyPitch>();
            pitch.Animator = Anim(e);
            pitch.SightStart = e.transform;
            pitch.AttackEnd = Child(e, "End").transform;
            pitch.AttackEnd.localPosition = new Vector3(range, 0);
            return e;
        }

        [Theory]
        [InlineData(false, 90)]
        [InlineData(true, 85)]
        public void E6_a_patrol_type_enemy_hurts_and_a_think_enemy_fells_the_hero_with_the_swing_itself(bool think, float left)
        {
            var hero = Hero(2);
            var e = Enemy(0, 0, typeof(EnemyHealth), typeof(EnemyAttack));
            Sighted(e.GetComponent<EnemyAttack>(), 3).timeBetweenAttacks = 5;
            if (think)
                e.AddComponent<Think>();
            else
            {
                var plugin = e.AddComponent<Enemy.Patrol.PatrolBehaviorPlugin>();
                plugin.Animator = Anim(e);
                plugin.PatrolSpeed = 0;
                plugin.DangerIndicators = new System.Collections.Generic.List<GameObject>();
            }
            e.SetActive(true);
            Inject();
            EngineLoop.RunFor(6);
            // No hit message is sent here, unlike the first test, where health stayed 100 until
            // one was: the patrol enemy takes 10, and the Think enemy takes 15 and fells the hero.
            Assert.Equal(left, Health(hero));
            Assert.Equal(think, hero.GetComponent<Animator>().GetBool("FallDown"));
        }
    }
}
