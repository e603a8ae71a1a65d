/*
 * Drives the Superman boss through its attack cycle in one scene. The Superman helper builds the
 * patrol and fire points and the boss with its attack plugins, then wires each plugin's animator,
 * blink, laser, dive and blaster parts before handing back the cross marker and the platform. The
 * test injects the scene and waits, attack by attack, on each plugin's InAction flag and the
 * animator parameters, sending the animation-event messages itself where clips would. Health is
 * read between attacks to show which phase takes damage.
 */
using Assets;
using Assets.Scripts.Enemy.Bosses.superman;
using Assets.Scripts.Enemy.Bosses.superman.AnimatorEvents;
using Assets.Scripts.Enemy.Bosses.superman.Platform;
using Assets.Scripts.Enemy.Bosses.superman.Plugins;
using Assets.Scripts.Enemy.Shoots.FireArm;
using Assets.Scripts.Interfaces;
using Enemy.Bosses;
using Enemy.Bosses.superman;
using Enemy.Bosses.superman.Plugins;
using UnityEngine;
using Xunit;

namespace Game.Tests.Bosses
{
    public class SupermanTests : BossScene
    {
        /// <summary>
        /// PatrolPoint and FirePoint objects share the names LeftPoint and RightPoint; the boss
        /// starts on the right patrol point's spot at (20, 20).
        /// </summary>
        GameObject Superman(out Point cross, out PlatformBehavior platform)
        {
            At("LeftPoint", -20, 20, typeof(PatrolPoint));
            At("RightPoint", 20, 20, typeof(PatrolPoint));
            At("LeftPoint", -15, 20, typeof(FirePoint));
            At("RightPoint", 18, 20, typeof(FirePoint));
            var b = Boss("Superman", 20, 20, out _, typeof(Animator), typeof(Health), typeof(SupermanAI), typeof(JustGoPlugin),
                typeof(LazerPlugin), typeof(KamikazePlugin), typeof(StayAndShootPlugin), typeof(BossStayBlaster), typeof(BossStayShootEvents));
            var anim = b.GetComponent<Animator>();
            b.GetComponent<Health>().Animator = anim;
            // One blink object is shared by the laser and the stand-and-shoot plugins.
            var blink = Child(b, "Blink");
            blink.SetActive(false);
            var lazer = b.GetComponent<LazerPlugin>();
            lazer.BlinkObject = blink;
            lazer.LaserLeft = Child(b, "Laser", -2, 0, typeof(FireArmBase));
            lazer.LaserLeft.GetComponent<FireArmBase>().Bullet = Prefab("Ray");
            lazer.LaserLeft.SetActive(false);
            var kamikaze = b.GetComponent<KamikazePlugin>();
            kamikaze.Animator = anim;
            cross = At("Cross", 5, 3, typeof(Point)).GetComponent<Point>();
            kamikaze.Cross = cross.gameObject;
            cross.gameObject.SetActive(false);
            // The dive's damage box is 4 by 4 on the fists, 2 units below the root, while the
            // body's 4 by 12 box carries KamikazeFalling.
            kamikaze.DamageCollider = Box(Child(b, "Fists", 0, -2, typeof(ActivateDamage)), 4, 4, true).GetComponent<ActivateDamage>();
            Box(Child(b, "Body", 0, 0, typeof(KamikazeFalling)), 4, 12, true);
            kamikaze.StartBossPosition = At("Start", 0, 20).transform;
            kamikaze.DustEffect = At("Dust", 0, 0);
            kamikaze.DustPoint = Child(b, "DustPoint");
            kamikaze.GroundCheck = Child(b, "GroundCheck", 0, -1).transform;
            var stay = b.GetComponent<StayAndShootPlugin>();
            stay.Animator = anim;
            stay.BlinkObject = blink;
            var blaster = b.GetComponent<BossStayBlaster>();
            blaster.Eye = Child(b, "Eye", -1, 1);
            blaster.PointStart = At("AimStart", -10, 0);
            blaster.PointEnd = At("AimEnd", 10, 0);
            blaster.Bullet = Prefab("Shot");
            platform = At("Platform", -10, 4.64f, typeof(PlatformBehavior)).GetComponent<PlatformBehavior>();
            platform.Height = 10;
            return b;
        }

        [Fact]
        public void B4_superman_flies_lasers_dives_on_the_hero_and_is_hurt_only_after_standing_to_shoot()
        {
            var hero = Hero(0, 6);
            var boss = Superman(out var cross, out var platform);
            Inject();
            var anim = boss.GetComponent<Animator>();
            var hp = boss.GetComponent<IHealth>();
            var lazer = boss.GetComponent<LazerPlugin>();
            var stay = boss.GetComponent<StayAndShootPlugin>();
            boss.GetComponent<KamikazePlugin>().fallSound = new AudioClip("fall", 60);
            Until(() => boss.GetComponent<JustGoPlugin>().InAction, 3);
            // This hit lands during the opening flight; Left reads 500 after it and drops to 400
            // only after the hit taken while standing to shoot.
            hp.TakeDamage(100);
            Assert.Equal(500, hp.Left);
            Until(() => lazer.InAction, 4);
            Until(() => !lazer.InAction, 4);
            // When the lasers end, the boss is back near its start at x 20 and at least five Ray
            // clones are in the scene.
            Assert.InRange(boss.transform.position.x, 19, 20);
            Assert.True(Count("Ray") >= 5);

            Until(() => cross.isActiveAndEnabled, 4);
            // The cross marker shows first and turns to Danger before the dive reaches the hero.
            Until(() => cross.GetState() == PointStates.Danger, 3);
            Until(() => hero.currentHealth < 100, 6);
            Until(() => !boss.GetComponent<KamikazePlugin>().InAction, 5);
            // The fall sounds once per dive.
            Assert.Single(Object.FindObjectsOfType<AudioSource>());
            // After the dive the boss is back at the start point's height of 20, and the platform
            // then rises to its Height of 10.
            Assert.Equal(20, boss.transform.position.y, 2);
            Until(() => platform.transform.position.y >= 9.99f, 1);

            // The test takes AttackType 2 with Attack set as the start of standing to shoot, which
            // happens near the fire point at x 18.
            Until(() => anim.GetInteger("AttackType") == 2 && anim.GetBool("Attack"), 5);
            Assert.InRange(boss.transform.position.x, 17, 18);
            // StartFire, StopFire and ChangeAnimation are sent by hand in place of the clip's
            // events; 0.9 s of fire must leave at least six Shot clones.
            boss.SendMessage("StartFire");
            Run(0.9f);
            Assert.True(Count("Shot") >= 6);
            boss.SendMessage("StopFire");
            hp.TakeDamage(100);
            Assert.Equal(400, hp.Left);
            boss.SendMessage("ChangeAnimation");
            Until(() => !stay.InAction, 0.2f);
            // Ending the attack puts AttackType back to 0 within 0.2 s.
            Assert.Equal(0, anim.GetInteger("AttackType"));
            // Attacking again at once is not cut short by the stop that ended the last attack.
            stay.Execute();
            Run(0.1f);
            Assert.True(stay.InAction);
            var shots = Count("Shot");
            // This message restarts the blaster, and another 0.9 s must add six more shots.
            boss.SendMessage("superman_shoot_staying_start");
            Run(0.9f);
            Assert.True(Count("Shot") >= shots + 6);
        }
    }
}
