/*
 * Exercises single enemy components, one test at a time, on top of the EnemyTest helpers. Each
 * test builds its own objects with Hero, Wall, Enemy, Make, Child, At and Prefab, fills in the
 * component fields a scene would set, and then advances the simulated EngineLoop by frames or
 * seconds. Results are read from positions, health, animator parameters, counts of spawned clones
 * and counts of sound plays. Objects made with Enemy are switched on with SetActive(true) only
 * after their fields are wired.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Enemy;
using Assets.Scripts.Enemy.DecisionMaking;
using Assets.Scripts.Enemy.Death;
using Assets.Scripts.Enemy.Shoots;
using Assets.Scripts.Enemy.Shoots.FireArm;
using Enemy;
using Enemy.Bombs;
using Enemy.DecisionMaking;
using Spine.Unity;
using UnityEngine;
using Xunit;

namespace Game.Tests.Enemies
{
    public class Parts : EnemyTest
    {
        /// <summary>
        /// Only the obstacle height varies between the cases: the enemy should jump the 1-high wall
        /// and not the 4-high one.
        /// </summary>
        [Theory]
        [InlineData(1f, true)]
        [InlineData(4f, false)]
        public void E13_walker_faces_the_hero_stands_on_ground_and_jumps_only_a_low_obstacle(float height, bool jumps)
        {
            Hero(0);
            Wall(0, -1.5f, 100, 1);
            // A centre y of -1 + height/2 keeps the obstacle's base on the floor top at -1, so
            // height 1 gives a top at 0 and height 4 gives a top at 3.
            Wall(7, -1 + height / 2, 1, height);
            var e = Enemy(5, 0, typeof(Movement), typeof(Rigidbody2D), typeof(BoxCollider2D));
            // A 1 by 2 box centred at y 0 reaches down to -1, the floor top, which is where the
            // Feet point below puts GroundCheck.
            e.GetComponent<BoxCollider2D>().size = new Vector2(1, 2);
            var move = e.GetComponent<Movement>();
            move.GroundCheck = Child(e, "Feet").transform;
            move.GroundCheck.localPosition = new Vector3(0, -1);
            move.WhatIsGround = LayerMask.GetMask("main");
            var jump = Child(e, "Jumper", typeof(JumpAI)).GetComponent<JumpAI>();
            jump.GroundCheck = move.GroundCheck;
            jump.WhatIsGround = move.WhatIsGround;
            jump.SightStart = jump.transform;
            // The Low probe at y -0.5 lies inside both obstacles. The High probe at 1.5 is above
            // the low wall's top of 0 but inside the tall one (top 3), so only the low case leaves
            // the High probe clear.
            jump.SightToJump = Child(jump.gameObject, "Low").transform;
            jump.SightToJump.localPosition = new Vector3(2, -0.5f);
            jump.CannotJump = Child(jump.gameObject, "High").transform;
            jump.CannotJump.localPosition = new Vector3(2, 1.5f);
            e.SetActive(true);
            EngineLoop.Frames(3);
            // The hero at x 0 is to the left of the enemy at x 5.
            Assert.True(move.FacingLeft);
            Assert.True(Anim(e).GetBool("IsGrounded"));
            float top = 0;
            // Records the highest y reached over 40 frames; a jump counts when the body rose more
            // than one unit above its start at 0.
            for (var i = 0; i < 40; i++, EngineLoop.Frame()) top = Mathf.Max(top, e.transform.position.y);
            Assert.Equal(jumps, top > 1);
        }

        [Fact]
        public void E13_follower_keeps_its_gap_to_the_hero_and_GoBear_stops_only_at_danger()
        {
            var hero = Hero(10);
            var follower = At(Make("Follower", typeof(FollowHero)), 0, 3);
            // A Difference of 4 puts the follower at hero x minus 4 whichever way the hero moved:
            // 10 - 4 = 6, then -10 - 4 = -14, while its own y of 3 is kept.
            follower.GetComponent<FollowHero>().Difference = 4;
            EngineLoop.Frames(2);
            Assert.Equal(new Vector3(6, 3), follower.transform.position);
            hero.transform.position = new Vector3(-10, 0);
            EngineLoop.Frame();
            Assert.Equal(new Vector3(-14, 3), follower.transform.position);

            var sensor = Sensor<FireIndicator>();
            // Built with one sensor, GoBear reports Patrol while the sensor sits at the origin and
            // Stop once the sensor is moved onto the trigger tagged colliderFireball at x 30.
            var bear = new GoBear(new List<IDangerIndicator> { sensor });
            At(new GameObject("Smoke") { tag = "colliderFireball" }, 30).AddComponent<BoxCollider2D>().isTrigger = true;
            EngineLoop.Frames(2);
            Assert.Equal(PatrolSpottedStates.Patrol, bear.Make());
            ((Component)sensor).transform.position = new Vector3(30, 0);
            EngineLoop.Frames(2);
            Assert.Equal(PatrolSpottedStates.Stop, bear.Make());
            // A GoBear added as a plain component, with no indicator list handed in, is expected
            // to answer Patrol.
            Assert.Equal(PatrolSpottedStates.Patrol, Make("Bear", typeof(GoBear)).GetComponent<GoBear>().Make());
        }

        [Fact]
        public void E14_water_hurts_on_entry_and_every_pause_the_fist_zone_fells_the_hero_only_when_shot()
        {
            var hero = Hero(0);
            At(Make("Water", typeof(BoxCollider2D), typeof(DangerWhater)), 10).GetComponent<BoxCollider2D>().isTrigger = true;
            var zone = At(Make("Fist", typeof(BoxCollider2D), typeof(ActivateDamage)), 20);
            zone.GetComponent<BoxCollider2D>().isTrigger = true;
            EngineLoop.Frame();
            hero.transform.position = new Vector3(10, 0);
            EngineLoop.Frame();
            // Entering the water costs 10 points at once; staying in it for 1.2 s takes 20 more,
            // so the damage repeats after a pause rather than coming only once per entry.
            Assert.Equal(90, Health(hero));
            EngineLoop.RunFor(1.2f);
            Assert.Equal(70, Health(hero));

            hero.transform.position = new Vector3(20, 0);
            EngineLoop.RunFor(0.5f);
            // Half a second in the fist zone does nothing until the zone is sent Shot; after that
            // the hero loses 15 points and FallDown is set.
            Assert.Equal(70, Health(hero));
            zone.SendMessage("Shot");
            EngineLoop.RunFor(0.5f);
            Assert.Equal(55, Health(hero));
            Assert.True(hero.GetComponent<Animator>().GetBool("FallDown"));

            var butt = Make("[BoundingBox]hit_butt", typeof(PolygonCollider2D)).GetComponent<PolygonCollider2D>();
            butt.enabled = false;
            butt.isTrigger = true;
            var anim = Make("Boss", typeof(Animator)).GetComponent<Animator>();
            // No Play call is made, yet the box toggles as kick runs. CheckPlayerHit keeps it off
            // early in the one-second state (still off at 0.5 s), has it on by 0.9 s, and turns it
            // off as soon as the animator leaves for idle.
            anim.AddState("kick", 1, new CheckPlayerHit { WhenPlayerGotAssKicked = Shout });
            anim.AddState("idle", 1);
            EngineLoop.RunFor(0.5f);
            Assert.False(butt.enabled);
            EngineLoop.RunFor(0.4f);
            Assert.True(butt.enabled);
            anim.Play("idle");
            Assert.False(butt.enabled);
            // The kick sounds only when the butt reached the hero.
            Assert.Equal(0, Plays(Shout));
            // The hero still stands at x 20, so the second kick's hit box overlaps him and exactly
            // one Shout is counted.
            At(butt.gameObject, 20);
            anim.Play("kick");
            EngineLoop.RunFor(0.9f);
            anim.Play("idle");
            Assert.Equal(1, Plays(Shout));
        }

        [Fact]
        public void E15_projectiles_blow_up_on_what_they_hit_on_time_or_vanish_off_screen_and_guns_fire_their_volleys()
        {
            // Cam(0) centres the view on x 0; the grenade later moved to x 50 is the one meant to
            // leave it.
            var cam = Cam(0);
            var enemy = Enemy(10, 0, typeof(EnemyHealth), typeof(BoxCollider2D));
            enemy.SetActive(true);
            At(Make("Crate", typeof(BoxCollider2D)), 20);
            var blast = Prefab("Blast", typeof(Explosion));
            var rocket = Make("Rocket", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Rocket));
            rocket.GetComponent<Rigidbody2D>().isKinematic = true;
            rocket.GetComponent<BoxCollider2D>().isTrigger = true;
            rocket.GetComponent<Rocket>().ExplosionPrefab = blast.GetComponent<Explosion>();
            rocket.GetComponent<Rocket>().MaxDamage = 30;
            // Over the crate at x 20 the rocket survives two frames. Once it is moved onto the
            // enemy at x 10 it is gone, has taken its MaxDamage of 30 off the enemy (70 left), and
            // has spawned one Blast clone.
            At(rocket, 20);
            EngineLoop.Frames(2);
            Assert.False(rocket == null);
            At(rocket, 10);
            EngineLoop.Frames(2);
            Assert.True(rocket == null);
            Assert.Equal(70, enemy.GetComponent<EnemyHealth>().currentHealth);
            Assert.Equal(1, Count("Blast(Clone)"));

            var boom = Prefab("Boom").transform;
            var grenades = new[] { 0, 5 }.Select(x => At(Make("Grenade", typeof(SpriteRenderer), typeof(EnemyGrenade)), x)).ToArray();
            foreach (var g in grenades) g.GetComponent<EnemyGrenade>().explosionPrefab = boom;
            EngineLoop.Frame();
            // After one frame the grenade at x 5 stays in view while the other is moved to x 50.
            // After 2.1 s both are gone but only one Boom clone exists, so only one of them
            // exploded.
            At(grenades[1], 50);
            EngineLoop.RunFor(2.1f);
            Assert.True(grenades.All(g => g == null));
            Assert.Equal(1, Count("Boom(Clone)"));

            var blaster = Make("Blaster", typeof(BossStayBlaster)).GetComponent<BossStayBlaster>();
            blaster.Eye = blaster.gameObject;
            blaster.PointStart = At(Make("From"), 10, 5);
            blaster.PointEnd = At(Make("To"), 10, -5);
            blaster.Bullet = Prefab("Bullet", typeof(Rigidbody2D));
            // Half a second with no call gives no bullets, so nothing fires before ShootMany.
            EngineLoop.RunFor(0.5f);
            Assert.Equal(0, Count("Bullet"));
            // Seen from the blaster at the origin, both points lie at x 10, five units above and
            // below. Every bullet of the volley is therefore expected to move right, and 6 to 9 of
            // them appear within 1.5 s.
            blaster.ShootMany();
            EngineLoop.RunFor(1.5f);
            var bullets = Object.FindObjectsOfType<Rigidbody2D>().Where(b => b.name == "Bullet(Clone)").ToArray();
            Assert.InRange(bullets.Length, 6, 9);
            Assert.True(bullets.All(b => b.velocity.x > 0));

            var volley = Make("Shooter", typeof(ShootingAttack)).GetComponent<ShootingAttack>();
            volley.Bullet = Prefab("Shot");
            volley.Flash = Prefab("Flash");
            // The tuple pairs only fix the count at two points; which point spawns what comes from
            // the BulletPointActive flags set below.
            volley.Points = new[] { (true, false), (false, true) }.Select(p => Make("Point", typeof(BulletPointActive))).ToArray();
            volley.Points[0].GetComponent<BulletPointActive>().BulletIsActive = true;
            volley.Points[1].GetComponent<BulletPointActive>().FlashIsActive = true;
            // ShootStart acts at once: one shot from the bullet point and one flash from the flash
            // point exist without a frame being advanced.
            volley.SendMessage("ShootStart");
            Assert.Equal(1, Count("Shot(Clone)"));
            Assert.Equal(1, Count("Flash(Clone)"));
        }

        [Fact]
        public void E16_small_parts_set_skin_pose_weapon_and_idle_and_droppings_fall_after_their_pause()
        {
            var e = Enemy(0, 0, typeof(CommonSkinSelector), typeof(RevertedDeath), typeof(EnemyWeapon), typeof(Idle));
            var anim = Anim(e);
            var skeleton = anim.gameObject.AddComponent<SkeletonAnimator>().Skeleton;
            e.GetComponent<CommonSkinSelector>().Animator = anim;
            e.GetComponent<CommonSkinSelector>().Skins = new[] { "police" };
            e.GetComponent<RevertedDeath>().Animator = anim;
            e.GetComponent<EnemyWeapon>().Animator = anim;
            e.GetComponent<EnemyWeapon>().WeaponType = 3;
            // After activation and one frame, the only listed skin is applied to the Spine
            // skeleton, IsInverted is set, and WeaponType 3 is copied into the animator.
            e.SetActive(true);
            EngineLoop.Frame();
            Assert.Equal("police", skeleton.SlotsSkinName);
            Assert.True(anim.GetBool("IsInverted"));
            Assert.Equal(3, anim.GetInteger("WeaponType"));
            // Attack is triggered just before Execute so the test can see Idle clear it while
            // raising the Idle flag; InAction drops again within 1.1 s.
            anim.SetTrigger("Attack");
            var idle = e.GetComponent<Idle>();
            idle.Execute();
            Assert.True(idle.InAction);
            Assert.True(anim.GetBool("Idle") && !anim.GetBool("Attack"));
            EngineLoop.RunFor(1.1f);
            Assert.False(idle.InAction);

            Wall(0, -10.5f, 10, 1);
            // The dropping is a child of an animated Bird and is held with no gravity on a
            // kinematic body, so any fall comes from ShitDeath itself.
            var shit = Child(Make("Bird", typeof(Animator)), "Shit", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(ShitDeath));
            shit.GetComponent<Rigidbody2D>().gravityScale = 0;
            shit.GetComponent<Rigidbody2D>().isKinematic = true;
            var death = shit.GetComponent<ShitDeath>();
            death.GroundCheck = Child(shit, "Feet").transform;
            death.GroundCheck.localPosition = new Vector3(0, -0.5f);
            death.WhatIsGround = LayerMask.GetMask("main");
            // It hangs at y 0 for 0.9 s; within two more seconds it falls below -5, towards the
            // floor top at -10, and sets groundtouch on the bird's animator.
            EngineLoop.RunFor(0.9f);
            Assert.Equal(0, shit.transform.position.y);
            EngineLoop.RunFor(2);
            Assert.True(shit.transform.position.y < -5);
            Assert.True(shit.GetComponentInParent<Animator>().GetBool("groundtouch"));
        }
    }
}
