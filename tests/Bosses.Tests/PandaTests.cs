/*
 * Checks the panda boss. Panda builds it at (10, 0) with two gun points, one plus two rocket
 * points, a fireball aimed at the given hero and a weak point, all fed by one skeleton Animator.
 * The main test lets the AI cycle through three shots, two rocket rounds and a fireball volley,
 * firing each animation event itself. It then opens the weak point by driving a shot into the
 * boss. The second test runs the stepping plugin alone. Spawned bullets and rockets are counted as
 * running totals.
 */
using System.Linq;
using Assets.Scripts.Common.Shadow;
using Assets.Scripts.Enemy.Bosses.panda.AnimatorEvents;
using Assets.Scripts.Enemy.Bosses.panda.Fireball;
using Assets.Scripts.Enemy.Shoots;
using Assets.Scripts.Interfaces;
using Enemy.Bosses.panda.Plugins;
using Enemy.Bosses;
using UnityEngine;
using Xunit;

namespace Game.Tests.Bosses
{
    public class PandaTests : BossScene
    {
        GameObject Panda(GameObject hero, out GameObject skel)
        {
            var b = Boss("Panda", 10, 0, out skel, typeof(PandaAI), typeof(ShootingAttack), typeof(RocketAttack));
            var anim = Adds(skel, typeof(ShootStartEvents), typeof(RocketAttackEvents), typeof(FireBallAttackEvents), typeof(DustEffectEvents)).GetComponent<Animator>();
            b.GetComponent<Health>().Animator = anim;
            var shooting = b.GetComponent<ShootingAttack>();
            shooting.Animator = anim;
            shooting.Bullet = Prefab("Bullet");
            shooting.Flash = Prefab("Flash");
            shooting.Shadow = Child(b, "Shadow", 0, -1, typeof(ShadowManager));
            // The two guns sit at (-2, 1) and (-2, 2) relative to the boss, with bullet and flash
            // both enabled, and each shootStart is expected to yield two bullets.
            shooting.Points = new[] { 1, 2 }.Select(y =>
            {
                var gun = Child(b, "Gun", -2, y, typeof(BulletPointActive)).GetComponent<BulletPointActive>();
                gun.BulletIsActive = gun.FlashIsActive = true;
                return gun.gameObject;
            }).ToArray();
            var rocket = b.GetComponent<RocketAttack>();
            rocket.Animator = anim;
            rocket.Bullet = Prefab("Rocket");
            rocket.Points1 = new[] { Child(b, "R1", 0, 3) };
            rocket.Points2 = new[] { Child(b, "R2", 1, 3), Child(b, "R3", -1, 3) };
            var ball = b.GetComponent<FireBallAttack>();
            ball.Bullet = Prefab("Fireball", typeof(FireballDimension));
            ball.StartFirePoint = Child(b, "Mouth", -2, 0);
            ball.Target = hero;
            WeakPoint(b, anim);
            return b;
        }

        [Fact]
        public void B3_panda_shoots_fires_rockets_and_fireballs_and_a_shot_back_opens_its_weak_point()
        {
            var hero = Hero(-10, 0);
            var boss = Panda(hero.gameObject, out var skel);
            Inject();
            var anim = skel.GetComponent<Animator>();
            var hp = boss.GetComponent<IHealth>();
            for (var i = 1; i <= 3; i++)
            {
                Until(() => anim.GetInteger("AttackType") == 2, 3);
                skel.SendMessage("shootStart");
                // Bullets are not cleared between rounds, so the count climbs 2, 4, 6.
                Assert.Equal(2 * i, Count("Bullet"));
                skel.SendMessage("panda_shootStopEvent");
            }
            for (var i = 1; i <= 2; i++)
            {
                Until(() => anim.GetInteger("AttackType") == 0, 5);
                // Each rocket round first waits for AttackType 0, so a fresh selection is awaited
                // rather than the previous round's 3.
                Until(() => anim.GetInteger("AttackType") == 3, 3);
                skel.SendMessage("rocketStart");
                Run(0.04f);
                // Two rocketStart events 0.04 s apart give three rockets per round, matching the
                // one plus two launch points, so the count is 3 and then 6.
                skel.SendMessage("rocketStart");
                Assert.Equal(3 * i, Count("Rocket"));
            }
            Until(() => anim.GetInteger("AttackType") == 0, 5);
            Until(() => anim.GetInteger("AttackType") == 1, 3);
            skel.SendMessage("panda_fireball_shoot_execute");
            Run(1.3f);
            Assert.Equal(3, Count("Fireball"));
            // Assert.All passes on an empty set, so the count check above is what proves the
            // fireballs exist.
            Assert.All(Object.FindObjectsOfType<FireballDimension>(), f => Assert.True(f.HasVerticalDimension));
            hp.TakeDamage(100);
            Assert.Equal(499, hp.Left);

            // The shot is placed at the boss's own position as a 1x1 trigger, so it overlaps the
            // boss at once. After 0.1 s it is gone, which is tested through Unity's false for
            // destroyed objects, and the Weak flag is set.
            var shot = At("ShotBack", 10, 0, typeof(Rigidbody2D), typeof(ShotToBoss));
            Box(shot, 1, 1, true);
            Run(0.1f);
            Assert.False(shot);
            Assert.True(anim.GetBool("Weak"));
            skel.SendMessage("weakpoint_start");
            // Inside the weak point window 200 damage takes 200; after weakpoint_stop, 100 damage
            // takes only 1.
            hp.TakeDamage(200);
            Assert.Equal(299, hp.Left);
            skel.SendMessage("weakpoint_stop");
            hp.TakeDamage(100);
            Assert.Equal(298, hp.Left);
            Run(1.1f);
            Assert.False(boss.GetComponent<FireBallAttack>().InAction);
        }

        [Fact]
        public void B3_panda_steps_forward_and_back_and_raises_dust()
        {
            // Built without Inject: the boss has only Health and Stepping, and the skeleton has
            // the dust events.
            var boss = Boss("Panda", 10, 0, out var skel, typeof(Health), typeof(Stepping));
            var dust = Child(boss, "Dust");
            dust.SetActive(false);
            Adds(skel, typeof(DustEffectEvents)).GetComponent<DustEffectEvents>().DustEffect = dust;
            var step = boss.GetComponent<Stepping>();
            step.Animator = skel.GetComponent<Animator>();
            step.ForwardPoint = At("Forward", 6, 0);
            step.BackPoint = At("Back", 10, 0);
            step.SPEED = 0.1f;
            // Before Execute the boss must not move from x 10.
            Run(0.2f);
            Assert.Equal(10, boss.transform.position.x);
            step.Execute();
            // The boss reaches the forward point at x 6 within 1 s, then returns to the back point
            // at x 10 within another second.
            Until(() => boss.transform.position.x < 6.01f, 1);
            Until(() => !step.InAction, 1);
            Assert.Equal(10, boss.transform.position.x, 2);
            skel.SendMessage("dust_effect_activate");
            Assert.True(dust.activeSelf);
            skel.SendMessage("dust_effect_deactivate");
            Assert.False(dust.activeSelf);
        }
    }
}
