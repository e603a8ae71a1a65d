/*
 * Drives the athlete boss through one long scripted fight. Athlete builds a floor, the boss with
 * its jump, fist and throw plugins, and one soffit prefab that both plugins share. The test then
 * injects the scene, steps the engine loop and fires animation events by SendMessage, checking
 * hero health, boss health, the bar, the kill counter and the exit. Attacks samples the AI's
 * choices one at a time. Hero health is checked as a running total, so reordering the steps
 * changes every later expected value.
 */
using System.Linq;
using Assets;
using Assets.Scripts.Enemy.Bosses.athlete;
using Assets.Scripts.Enemy.Bosses.athlete.Plugins;
using Assets.Scripts.Interfaces;
using Assets.Scripts.Statistic;
using Enemy.Bosses.athlete;
using Enemy.Bosses.athlete.Plugins;
using Things.Effects;
using UnityEngine;
using Xunit;

namespace Game.Tests.Bosses
{
    public class AthleteTests : BossScene
    {
        GameObject Athlete(float x)
        {
            // The floor box is centred at y -22 and is 2 tall, so its top is at -21. That is
            // exactly where the 2-tall boss box centred at y -20 ends, so the boss starts resting
            // on the floor, which spans x -70 to 130.
            Box(At("Floor", 30, -22), 200, 2).gameObject.tag = "floor";
            var b = Boss("Athlete", x, -20, out _, typeof(Animator), typeof(BossHealth), typeof(AthleteAI), typeof(Autopilot),
                typeof(BossEvents), typeof(JumpPlugin), typeof(BossFistPlugin), typeof(ThrowSoffitPlugin));
            b.GetComponent<BossHealth>().GoToLevel = Exit;
            var soffit = Prefab("Soffit", typeof(ThrowableScript));
            // A gravity scale of 4 replaces the zero that Prefab sets, so thrown soffits fall and
            // leave the scene, and the Count checks below wait for that.
            soffit.GetComponent<Rigidbody2D>().gravityScale = 4;
            Box(soffit, 1, 1, true);
            soffit.GetComponent<ThrowableScript>().explosion = Prefab("Boom");
            soffit.GetComponent<ExplosionNew>().MaxDamage = 10;
            var fist = b.GetComponent<BossFistPlugin>();
            fist.LeftEdge = At("LeftEdge", 22.895f, -20);
            fist.RightEdge = At("RightEdge", 44.805f, -20);
            fist.throwable = soffit;
            var throwing = b.GetComponent<ThrowSoffitPlugin>();
            throwing.Throwable = soffit;
            throwing.SoffitStartPoint = Child(b, "SoffitStart", -2, 1);
            return b;
        }

        /// <summary>
        /// The trigger is cleared first so each sample waits for a fresh choice by the AI rather
        /// than reading one still set from before. Until fails the test if no choice comes within 3
        /// s; each sample returns the AttackType read at that moment.
        /// </summary>
        int[] Attacks(Animator anim, int n) => Enumerable.Range(0, n).Select(_ =>
        {
            anim.ResetTrigger("Attack");
            Until(() => anim.GetBool("Attack"), 3);
            return anim.GetInteger("AttackType");
        }).ToArray();

        [Fact]
        public void B1_athlete_picks_attacks_punches_throws_jumps_and_dies_opening_the_exit()
        {
            var hero = Hero(5, -19.4f);
            var boss = Athlete(23);
            Inject();
            var anim = boss.GetComponent<Animator>();
            var hp = boss.GetComponent<IHealth>();
            // A short run lets the components start before the dialog flag is raised; while the
            // dialog is active for 3 s the AI must not set Attack.
            Run(0.1f);
            Dialogs.Controller.IsActive = true;
            Run(3);
            Assert.False(anim.GetBool("Attack"));
            Dialogs.Controller.IsActive = false;
            // 18 units away the hero is too close for Jump and Sofit: every attack is a Fist.
            Assert.All(Attacks(anim, 3), t => Assert.Equal(0, t));
            // The punch leaves the hero at 85, the soffit hit below takes a further 25 to reach
            // 60, and the knock-down at the end takes 15 more to reach 45.
            boss.SendMessage("hit_fist");
            Assert.Equal(85, hero.currentHealth);
            Assert.Equal(3, Count("Soffit"));
            Until(() => Count("Soffit") == 0, 3);
            // From x -7 the hero is 30 units from the boss's starting x of 23, far enough that at
            // least one of three samples is not a Fist.
            hero.transform.position = new Vector3(-7, -19.4f);
            Assert.Contains(Attacks(anim, 3), t => t != 0);
            boss.SendMessage("throw_sofit");
            Until(() => Count("Soffit") == 0, 2);
            Assert.Equal(60, hero.currentHealth);

            hero.transform.position = new Vector3(33, -19.4f);
            boss.SendMessage("TurnIfNecessary");
            Assert.False(boss.GetComponent<AthleteAI>().FacingLeft);
            hero.transform.position = new Vector3(-7, -19.4f);
            boss.SendMessage("TurnIfNecessary");
            Assert.True(boss.GetComponent<AthleteAI>().FacingLeft);

            // 490 left with a 0.98 fill matches a bar showing health over a pool of 500.
            hp.TakeDamage(10);
            Assert.Equal(490, hp.Left);
            Assert.Equal(0.98f, Bar.fillAmmount, 3);
            boss.SendMessage("jumpUp");
            Assert.True(boss.GetComponent<Autopilot>().IsExecutingJumping);
            var body = boss.GetComponent<Rigidbody2D>();
            Until(() => anim.GetInteger("JumpState") == 1, 2);
            Until(() => body.velocity.y == 0, 2);
            // The ground's friction stops the slide the leap leaves.
            var landing = body.position.x;
            Run(2);
            // The range only admits drift toward negative x, the hero's side, of at most 6 units.
            Assert.InRange(body.position.x, landing - 6, landing);
            boss.SendMessage("butt_ground");
            Assert.Equal(4, anim.GetInteger("JumpState"));
            var kills = StatisticInfo.EnemyKills;
            hp.TakeDamage(49);
            Assert.True(hp.IsDead);
            Assert.Equal(0, Bar.fillAmmount, 3);
            Assert.Equal(kills + 100, StatisticInfo.EnemyKills);
            // A hit on a dead boss must leave Left at 0 rather than going below it.
            hp.TakeDamage(10);
            Assert.Equal(0, hp.Left);
            // Landing just in front of the hero knocks him down.
            hero.transform.position = boss.transform.position + new Vector3(-5, 0.6f);
            boss.SendMessage("butt_ground");
            Assert.Equal(2, anim.GetInteger("JumpState"));
            Assert.Equal(45, hero.currentHealth);
            // Nothing advanced time since the killing hit, so the exit must appear between 4.8 and
            // 5.1 s after it.
            Run(4.8f);
            Assert.False(Exit.gameObject.activeSelf);
            Run(0.3f);
            Assert.True(Exit.gameObject.activeSelf);
        }
    }
}
