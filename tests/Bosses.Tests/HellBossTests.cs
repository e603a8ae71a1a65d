/*
 * Checks the hell boss. HellBoss builds it at (10, 0) with a fist zone, palm shot points, a fist
 * dust effect, a minion spawner, three fireball lanes and a weak point, all driven by one skeleton
 * Animator. The main test waits for each AttackType in turn, 2, 1, 4 and then 3, and fires the
 * matching animation event itself. It ends by killing the boss in its weak point and timing the
 * exit. The second test checks that the difficulty changes the damage taken.
 */
using Assets.Scripts.Enemy.Bosses.hellboss;
using Assets.Scripts.Enemy.Bosses.hellboss.AnimatorEvents;
using Assets.Scripts.Enemy.Bosses.hellboss.Fireball;
using Assets.Scripts.Interfaces;
using Assets.Scripts.Statistic;
using Enemy.Bosses;
using UnityEngine;
using Xunit;

namespace Game.Tests.Bosses
{
    public class HellBossTests : BossScene
    {
        GameObject HellBoss(out GameObject skel, out GameObject dust)
        {
            var b = Boss("HellBoss", 10, 0, out skel, typeof(HellBossAI), typeof(Idle), typeof(PalmAttack), typeof(FistAttack),
                typeof(CallingMinionsAttack), typeof(FireAttack), typeof(AttackActivator));
            var anim = Adds(skel, typeof(PalmAttackEvents), typeof(FistAttackEvents), typeof(CallingMinionsAttackEvents),
                typeof(HellFireBallAttackEvents)).GetComponent<Animator>();
            var hp = b.GetComponent<Health>();
            hp.Animator = anim;
            hp.GoToLevel = Exit;
            // The zone is offset (-6, 0) from the boss, so its 4x4 box covers x 2 to 6 around x 4,
            // where the hero starts; moving him to x -10 takes him out of it.
            var zone = Child(b, "FistZone", -6, 0, typeof(ActivateDamage));
            Box(zone, 4, 4, true);
            var palm = b.GetComponent<PalmAttack>();
            palm.Animator = anim;
            palm.FistZone = zone;
            palm.Bullet = Prefab("Bullet");
            palm.Points = new[] { Child(b, "P1", -2, 2), Child(b, "P2", -2, -2) };
            var fist = b.GetComponent<FistAttack>();
            fist.FistZone = zone;
            fist.DustEffect1 = Child(b, "Dust1");
            dust = fist.DustEffect2 = Child(b, "Dust2");
            dust.SetActive(false);
            var calling = b.GetComponent<CallingMinionsAttack>();
            calling.Animator = anim;
            calling.PrebornPrefab = Prefab("Preborn");
            calling.Activator = Spawner(-5, 5);
            var fire = b.GetComponent<FireAttack>();
            fire.Animator = anim;
            fire.Bullet = Prefab("Fireball");
            // Each lane is a single trajectory starting 2 left of the boss at height y and aimed
            // at (-20, y); the three lanes sit at heights 1, 2 and 3.
            Trajectory[] Lane(float y)
            {
                var lane = Child(b, "Lane", -2, y, typeof(Trajectory)).GetComponent<Trajectory>();
                lane.PointTo = At("To", -20, y);
                return new[] { lane };
            }
            fire.Trajectories = Lane(1);
            fire.Trajectories2 = Lane(2);
            fire.Trajectories3 = Lane(3);
            WeakPoint(b, anim);
            return b;
        }

        [Fact]
        public void B2_hell_boss_runs_its_attack_sequence_and_dies_in_its_weak_point()
        {
            var hero = Hero(4, 0);
            var boss = HellBoss(out var skel, out var dust);
            Inject();
            var anim = skel.GetComponent<Animator>();
            var hp = boss.GetComponent<IHealth>();
            Until(() => anim.GetBool("Idle"), 3);
            Until(() => anim.GetInteger("AttackType") == 2, 3);
            skel.SendMessage("shootStart");
            Run(0.2f);
            Assert.True(hero.currentHealth < 100);
            // Two bullets, one per palm point.
            Assert.Equal(2, Count("Bullet"));
            // The fist comes down where the hero no longer is.
            hero.transform.position = new Vector3(-10, 0);
            var health = hero.currentHealth;
            Until(() => anim.GetInteger("AttackType") == 1, 5);
            skel.SendMessage("fisting", 2);
            Assert.True(dust.activeSelf);
            Run(0.2f);
            Assert.Equal(health, hero.currentHealth);
            Until(() => anim.GetInteger("AttackType") == 4, 5);
            skel.SendMessage("calling_minion_start");
            Assert.Equal(2, Count("Preborn"));
            skel.SendMessage("calling_minion_attack_stop");
            Run(1.1f);
            Assert.Equal(0, Count("Preborn"));
            // 1.1 s after the calling stop, the dust effect raised by the fist must be off again
            // and the two minions gone.
            Assert.False(dust.activeSelf);
            Until(() => anim.GetInteger("AttackType") == 3, 10);
            skel.SendMessage("shoot_execute");
            Run(2.1f);
            // One fireball exists 2.1 s after shoot_execute, and three by 6.1 s.
            Assert.Equal(1, Count("Fireball"));
            Run(4);
            Assert.Equal(3, Count("Fireball"));
            hp.TakeDamage(100);
            Assert.Equal(499, hp.Left);
            Until(() => anim.GetBool("Weakpoint"), 15);
            skel.SendMessage("weakpoint_start");
            var kills = StatisticInfo.EnemyKills;
            hp.TakeDamage(499);
            Assert.True(hp.IsDead);
            Assert.Equal(0, Bar.fillAmmount);
            // A hit during the death animation counts no second kill.
            hp.TakeDamage(10);
            Assert.Equal(kills + 100, StatisticInfo.EnemyKills);
            // Blast clones appear within 1.3 s of death; the exit is still hidden at 2.8 s and
            // shown by 3.1 s.
            Run(1.3f);
            Assert.True(Count("Blast") > 0);
            Run(1.5f);
            Assert.False(Exit.gameObject.activeSelf);
            Run(0.3f);
            Assert.True(Exit.gameObject.activeSelf);
        }

        [Fact]
        public void B2_boss_damage_follows_the_difficulty()
        {
            // The difficulty is set before the boss is built. On Easy the same 100 damage leaves
            // 498 instead of the 499 seen on Normal, and no Inject is needed for this check.
            Statistic.Statistic.Difficulty = Manager.DifficultyLevel.Easy;
            var hp = HellBoss(out _, out _).GetComponent<IHealth>();
            Run(0.02f);
            hp.TakeDamage(100);
            Assert.Equal(498, hp.Left);
        }
    }
}
