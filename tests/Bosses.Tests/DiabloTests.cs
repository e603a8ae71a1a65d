using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Enemy.Bosses.diablo.Events;
using Assets.Scripts.Enemy.Bosses.diablo.Plugins;
using Assets.Scripts.Enemy.Bosses.hellboss;
using Assets.Scripts.Enemy.Bosses.hellboss.AnimatorEvents;
using Assets.Scripts.Interfaces;
using Enemy.Bosses;
using Enemy.Bosses.diablo;
using Enemy.Bosses.diablo.Plugins;
using Enemy.Bosses.diablo.Things;
using Things.Effects;
using UnityEngine;
using Xunit;

namespace Game.Tests.Bosses
{
    public class DiabloTests : BossScene
    {
        GameObject Diablo(out GameObject skel, out Animator[] amps)
        {
            var weakpoint = Internal("Assets.Scripts.Enemy.Bosses.hellboss.WeakpointPlugin");
            var b = Boss("Diablo", 20, 5.89716f, out skel, typeof(DiabloBossAI), typeof(PlayGuitarPlugin), typeof(CreateEnemyPlugin), weakpoint,
                typeof(WeakPointActivity));
            var anim = Adds(skel, typeof(DiabloEvents), typeof(WeakPointEvents)).GetComponent<Animator>();
            b.GetComponent<Health>().Animator = anim;
            b.GetComponent<FightHeroPlugin>().Animator = anim;
            var jump = b.GetComponent<JumpToHeroPlugin>();
            jump.Animator = anim;
            jump.Shadow = Child(b, "Shadow");
            jump.GroundCheck = Child(b, "GroundCheck", 0, -1).transform;
            jump.PointsToJump = new[] { At("Jump1", 10, 6), At("Jump2", 5, 6) };
            jump.AttackStart = Child(b, "AttackStart").transform;
            jump.AttackEnd = Child(b, "AttackEnd", -5, 0).transform;
            var guitar = b.GetComponent<PlayGuitarPlugin>();
            guitar.Animator = anim;
            guitar.Amplifiers = new[] { -8, 28 }.Select(x =>
            {
                var amp = At("Amp", x, 6, typeof(Animator), typeof(Amplifier), typeof(AmplifierEvents)).GetComponent<Amplifier>();
                amp.Animator = amp.GetComponent<Animator>();
                amp.Bullet = Prefab("Note");
                amp.ShootPoint = Child(amp.gameObject, "Speaker", 0, 2);
                return amp;
            }).ToArray();
            amps = guitar.Amplifiers.Select(a => a.Animator).ToArray();
            var summon = b.GetComponent<CreateEnemyPlugin>();
            summon.Animator = anim;
            summon.EnemyPrefab = Prefab("Preborn");
            summon.Activator = Spawner(-5, 5);
            b.GetComponent<WeakPointActivity>().WeakpointArea = b.GetComponent<DestroyExplosion>();
            Set(b.GetComponent(weakpoint), "Animator", anim);
            return b;
        }

        [Fact]
        public void B5_diablo_plays_the_guitar_jumps_on_the_hero_gets_stuck_and_summons()
        {
            var hero = Hero(0, 5.9f);
            var boss = Diablo(out var skel, out var amps);
            Inject();
            var anim = skel.GetComponent<Animator>();
            var hp = boss.GetComponent<IHealth>();
            var guitar = boss.GetComponent<PlayGuitarPlugin>();
            var jump = boss.GetComponent<JumpToHeroPlugin>();
            Run(0.1f);
            Dialogs.Controller.IsActive = true;
            Run(3);
            Assert.False(guitar.InAction);
            Dialogs.Controller.IsActive = false;
            Run(0.04f);
            Assert.True(guitar.InAction);
            // The amplifiers sound while the boss jumps: up to 80% of the way to the hero, down 2 units short of him.
            var seen = new List<Vector2>();
            foreach (var amp in amps)
            {
                Until(() =>
                {
                    seen.Add(boss.transform.position);
                    return amp.GetBool("Active");
                }, 3);
                amp.gameObject.SendMessage("hit");
            }
            Assert.Equal(2, Count("Note"));
            Assert.Contains(seen, p => Vector2.Distance(p, new Vector2(4, 13.89716f)) < 0.01f);
            Assert.True(anim.GetBool("IsGrounded"));
            Assert.Equal(2, boss.transform.position.x, 2);
            skel.SendMessage("hit");
            Assert.Equal(80, hero.currentHealth);

            // The hero steps away during the last jump: the boss lands on nothing and is stuck, open to hits.
            Until(() => !anim.GetBool("IsGrounded"), 1);
            hero.transform.position = new Vector3(-20, 5.9f);
            Until(() => anim.GetBool("JumpAttack"), 2);
            skel.SendMessage("hit");
            Assert.Equal(80, hero.currentHealth);
            hp.TakeDamage(100);
            Assert.Equal(499, hp.Left);
            skel.SendMessage("weakpoint_start");
            hp.TakeDamage(100);
            Assert.Equal(399, hp.Left);
            skel.SendMessage("weakpoint_stop");
            Until(() => !jump.InAction, 6);
            Until(() => Count("Preborn") == 2, 8);
        }
    }
}
