/*
 * Checks the Diablo boss fight and two of its plugins run on their own. Diablo builds the boss at
 * (20, 5.89716) with its skeleton Animator wired into each plugin, two amplifiers, two jump
 * points, a summon spawner and a weak point. It returns the skeleton and the amplifier Animators
 * for the test to watch. The main test follows the guitar, jump and summon phases in order. The
 * two smaller tests build a bare plugin without injection and time its action.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Enemy.Bosses.diablo.Events;
using Assets.Scripts.Enemy.Bosses.diablo.Plugins;
using Assets.Scripts.Interfaces;
using Enemy.Bosses;
using Enemy.Bosses.diablo;
using Enemy.Bosses.diablo.Plugins;
using Enemy.Bosses.diablo.Things;
using UnityEngine;
using Xunit;

namespace Game.Tests.Bosses
{
    public class DiabloTests : BossScene
    {
        GameObject Diablo(out GameObject skel, out Animator[] amps)
        {
            var b = Boss("Diablo", 20, 5.89716f, out skel, typeof(DiabloBossAI), typeof(PlayGuitarPlugin), typeof(CreateEnemyPlugin));
            var anim = Adds(skel, typeof(DiabloEvents)).GetComponent<Animator>();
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
            // The amplifiers stand at x -8 and 28, each with its own Animator, a Note prefab and a
            // speaker 2 units above. Their Animators are returned so the test can wait on each
            // one's Active flag.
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
            WeakPoint(b, anim);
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
            // The AI must stay idle while a dialog is active; 0.04 s after the dialog closes, the
            // guitar action has begun.
            Assert.False(guitar.InAction);
            Dialogs.Controller.IsActive = false;
            Run(0.04f);
            Assert.True(guitar.InAction);
            var start = Time.time;
            // The amplifiers sound while the boss plays, its Attack trigger held for the 3 s.
            foreach (var amp in amps)
            {
                Until(() => amp.GetBool("Active"), 3);
                Assert.True(anim.GetBool("Attack"));
                amp.gameObject.SendMessage("hit");
            }
            // One hit event per amplifier gives one Note each, two in all.
            Assert.Equal(2, Count("Note"));
            // The action lasts past the second volley's last pulse (1.4 s + 3 x 0.5 s).
            Until(() => !guitar.InAction, 3);
            Assert.True(Time.time - start > 2.9f);
            // Then it jumps: up to 80% of the way to the hero, down 2 units short of him.
            var seen = new List<Vector2>();
            // Polls until the boss is airborne, then until it is grounded again, recording every
            // position on the way so the apex can be searched afterwards.
            foreach (var grounded in new[] { false, true })
                Until(() =>
                {
                    seen.Add(boss.transform.position);
                    return anim.GetBool("IsGrounded") == grounded;
                }, 3);
            // With the boss starting at x 20 and the hero at 0, 80% of the way is x 4. The apex is
            // 8 above the start height of 5.89716, and the landing at x 2 is 2 units short of the
            // hero.
            Assert.Contains(seen, p => Vector2.Distance(p, new Vector2(4, 13.89716f)) < 0.01f);
            Assert.True(anim.GetBool("IsGrounded"));
            Assert.Equal(2, boss.transform.position.x, 2);
            skel.SendMessage("hit");
            // This hit finds the hero beside the landing point; the later hit is expected to miss
            // him, so 80 holds through the next phase.
            Assert.Equal(80, hero.currentHealth);

            // The hero steps away during the last jump: the boss lands on nothing and is stuck, open to hits.
            Until(() => !anim.GetBool("IsGrounded"), 1);
            hero.transform.position = new Vector3(-20, 5.9f);
            Until(() => anim.GetBool("JumpAttack"), 2);
            skel.SendMessage("hit");
            Assert.Equal(80, hero.currentHealth);
            // Outside the weak point, 100 damage takes 1 point. Between weakpoint_start and
            // weakpoint_stop it takes the full 100, so 499 drops to 399.
            hp.TakeDamage(100);
            Assert.Equal(499, hp.Left);
            skel.SendMessage("weakpoint_start");
            hp.TakeDamage(100);
            Assert.Equal(399, hp.Left);
            skel.SendMessage("weakpoint_stop");
            Until(() => !jump.InAction, 6);
            // The two summoned instances match the two spawn points at x -5 and 5.
            Until(() => Count("Preborn") == 2, 8);
        }

        // Unused by the AI: one axe blow goes back to idle after 2 s and frees the boss 1 s later; a new blow then runs whole.
        [Fact]
        public void B5_fight_hero_plugin_returns_to_idle_once_per_blow()
        {
            // Built without Inject, so the plugin runs only on the fields set here; the audio
            // array is set to empty rather than left null.
            var p = Make("Diablo", typeof(Animator), typeof(FightHeroPlugin)).GetComponent<FightHeroPlugin>();
            p.Animator = p.GetComponent<Animator>();
            p.randomPhraseAudio = new AudioClip[0];
            p.Execute();
            // 3.1 s covers the 2 s until idle and the 1 s until the boss is free. After a second
            // Execute and 1 s, the action is still held with AttackType 2, so the new blow is not
            // cut short.
            Run(3.1f);
            Assert.False(p.InAction);
            p.Execute();
            Run(1);
            Assert.True(p.InAction);
            Assert.Equal(2, p.Animator.GetInteger("AttackType"));
        }

        // Unused by the AI: Execute holds the action 3 s; ShootStart fires at both points at 0.5 s steps, then at both at once.
        [Fact]
        public void B5_sound_hero_plugin_holds_its_action_3s_and_fires_four_notes()
        {
            var p = Make("Diablo", typeof(SoundHeroPlugin)).GetComponent<SoundHeroPlugin>();
            p.Bullet = Prefab("Note");
            p.PointAttack = new[] { At("P1", 1, 0), At("P2", 2, 0) };
            p.Execute();
            Run(2.9f);
            Assert.True(p.InAction);
            Run(0.2f);
            Assert.False(p.InAction);
            // Counts are read at 0.25, 0.75, 1.25 and 1.75 s after ShootStart, halfway between the
            // 0.5 s steps, and give 0, 1, 2, then 4 notes.
            p.ShootStart();
            Run(0.25f);
            foreach (var n in new[] { 0, 1, 2, 4 })
            {
                Assert.Equal(n, Count("Note"));
                Run(0.5f);
            }
            // Sorted x positions 1, 1, 2, 2 show two notes from each point.
            Assert.Equal(new[] { 1f, 1, 2, 2 }, UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name == "Note(Clone)").Select(t => t.position.x).OrderBy(x => x));
        }
    }
}
