using Assets.Scripts.Enemy.Bosses.hellboss;
using Assets.Scripts.Enemy.Bosses.panda.AnimatorEvents;
using Assets.Scripts.Interfaces;
using Enemy.Bosses;
using Enemy.Bosses.panda.Plugins;
using Manager;
using Things.Effects;
using UnityEngine;
using Xunit;

namespace Game.Tests.Bosses
{
    public class RuleTests : BossScene
    {
        [Theory]
        [InlineData(DifficultyLevel.Easy, true, 350)]
        [InlineData(DifficultyLevel.Hard, true, 450)]
        [InlineData(DifficultyLevel.Normal, false, 499)]
        [InlineData(DifficultyLevel.Easy, false, 498)]
        public void B2_boss_damage_follows_the_difficulty_and_the_open_weak_point(DifficultyLevel difficulty, bool open, int left)
        {
            Statistic.Statistic.Difficulty = difficulty;
            var boss = Boss("HellBoss", 0, 0, out var skel, typeof(HellBossAI), typeof(WeakPointActivity));
            boss.GetComponent<Health>().Animator = skel.GetComponent<Animator>();
            var weak = boss.GetComponent<WeakPointActivity>();
            weak.WeakpointArea = boss.GetComponent<DestroyExplosion>();
            Run(0.02f);
            weak.IsActive = open;
            var hp = boss.GetComponent<IHealth>();
            hp.TakeDamage(100);
            Assert.Equal(left, hp.Left);
        }

        [Fact]
        public void B3_panda_steps_forward_and_back_and_raises_dust()
        {
            var boss = Boss("Panda", 10, 0, out var skel, typeof(Health), typeof(Stepping));
            var dust = Child(boss, "Dust");
            dust.SetActive(false);
            Adds(skel, typeof(DustEffectEvents)).GetComponent<DustEffectEvents>().DustEffect = dust;
            var step = boss.GetComponent<Stepping>();
            step.Animator = skel.GetComponent<Animator>();
            step.ForwardPoint = At("Forward", 6, 0);
            step.BackPoint = At("Back", 10, 0);
            step.SPEED = 0.1f;
            Run(0.2f);
            Assert.Equal(10, boss.transform.position.x);
            step.Execute();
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
