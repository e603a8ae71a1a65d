/*
 * Checks enemy behaviour for each BehaviourType: each enemy is built with the Patrol helper, wired
 * with Inject and then driven through EngineLoop time. The tests cover the first shout, the
 * patrol's turn at a danger, melee chasing and hit stun, the shooter's range keeping, the hot
 * dog's charge driven by animator states, and the OnDanger events of the danger sensors.
 */
using Assets.Scripts.Enemy.Patrol;
using Enemy;
using Enemy.DecisionMaking;
using Enemy.Shoots;
using Assets.Scripts.Enemy.Shoots.FireArm;
using UnityEngine;
using Xunit;

namespace Game.Tests.Enemies
{
    public class Patrol : EnemyTest
    {
        /// <summary>
        /// A plain patrol never shouts; every other type shouts once when the near enemy is hit and
        /// once more when the hero comes near the far one, giving 2 * shouts in all.
        /// </summary>
        [Theory]
        [InlineData(BehaviourType.Patrol, 0)]
        [InlineData(BehaviourType.Beat, 1)]
        [InlineData(BehaviourType.Shoot, 1)]
        [InlineData(BehaviourType.HotDog, 1)]
        public void E1_patrols_until_hit_or_the_hero_comes_near_then_shouts_once(BehaviourType type, int shouts)
        {
            var hero = Hero(40);
            var near = Patrol(type, 0);
            var far = Patrol(type, 100);
            Inject();
            EngineLoop.RunFor(1.5f);
            Assert.Equal(0, Plays(Shout));
            // With the hero 40 units away, 1.5 s of patrol moves the near enemy 1 to 10 units to
            // the right without a shout.
            Assert.InRange(near.transform.position.x, 1f, 10f);

            near.GetComponent<EnemyHealth>().TakeDamage(1);
            EngineLoop.RunFor(1.5f);
            Assert.Equal(shouts, Plays(Shout));

            // x 95 is 5 units from the far enemy at 100 and 95 units from the near one.
            hero.transform.position = new Vector3(95, 0);
            EngineLoop.RunFor(3);
            Assert.Equal(2 * shouts, Plays(Shout));
        }

        [Fact]
        public void E1_patrol_turns_once_at_a_lasting_danger_and_walks_back_out_of_it()
        {
            var sensor = (Component)Sensor<FireIndicator>();
            var enemy = Patrol(BehaviourType.Patrol, 0, sensor.gameObject).transform;
            // The fire sensor becomes a child of the enemy at local zero, so it moves with it.
            sensor.transform.SetParent(enemy, false);
            var fire = At(new GameObject("Fire") { tag = "Projectile" }, 4).AddComponent<BoxCollider2D>();
            fire.isTrigger = true;
            // The 4 by 4 trigger centred at x 4 spans x 2 to 6 on the patrol's path; after 3 s the
            // enemy is expected back at x -5 to -2, left of where it started.
            fire.size = new Vector2(4, 4);
            Inject();
            EngineLoop.RunFor(3);
            Assert.InRange(enemy.position.x, -5f, -2f);
        }

        [Fact]
        public void E2_melee_enemy_chases_the_hero_holds_near_him_and_stops_while_hit()
        {
            var hero = Hero(10);
            var enemy = Patrol(BehaviourType.Beat, 0).transform;
            Inject();
            EngineLoop.RunFor(4);
            // The melee enemy closes to 3 to 3.5 units behind the hero at 10 within 4 s, then
            // holds still for a full second.
            Assert.InRange(10 - enemy.position.x, 3f, 3.5f);
            var held = enemy.position.x;
            EngineLoop.RunFor(1);
            Assert.Equal(held, enemy.position.x);

            hero.transform.position = new Vector3(30, 0);
            EngineLoop.RunFor(0.5f);
            // Half a second after the hero jumps to x 30 the enemy has moved on. The hit then
            // freezes it for at least 0.4 s, and it moves again before 0.8 s.
            enemy.GetComponent<EnemyHealth>().TakeDamage(1);
            var hit = enemy.position.x;
            Assert.True(hit > held);
            EngineLoop.RunFor(0.4f);
            Assert.Equal(hit, enemy.position.x);
            EngineLoop.RunFor(0.4f);
            Assert.True(enemy.position.x > hit);
        }

        [Fact]
        public void E3_shooter_closes_to_its_range_backs_off_a_close_hero_and_stands_while_shooting()
        {
            var hero = Hero(19);
            var shooter = Patrol(BehaviourType.Shoot, 0);
            shooter.CanTurnaround = false;
            var gun = shooter.gameObject.AddComponent<EnemyShoot>();
            gun.Bullet = Prefab("Bullet");
            var enemy = shooter.transform;
            Inject();
            EngineLoop.RunFor(6);
            // With turning disabled and the hero at 19, the shooter is expected to end 4 to 10
            // units short of him.
            Assert.InRange(19 - enemy.position.x, 4f, 10f);

            hero.transform.position = enemy.position + new Vector3(2, 0);
            // With the hero 2 units ahead, AttackActivateEvent fires one bullet and the gap stays
            // within 0.1 of 2 for two seconds; after StopAttack it widens back to 4 to 10.
            shooter.SendMessage("AttackActivateEvent");
            EngineLoop.RunFor(2);
            Assert.Equal(1, Count("Bullet(Clone)"));
            Assert.InRange(hero.transform.position.x - enemy.position.x, 1.9f, 2.1f);

            shooter.SendMessage("StopAttack");
            EngineLoop.RunFor(2);
            Assert.InRange(hero.transform.position.x - enemy.position.x, 4f, 10f);
        }

        [Fact]
        public void E3_shooter_keeps_fighting_a_close_hero_while_its_firearm_is_active()
        {
            var hero = Hero(2);
            var shooter = Patrol(BehaviourType.Shoot, 0).transform;
            var gun = shooter.gameObject.AddComponent<FireArmBase>();
            gun.Bullet = Prefab("Bullet", typeof(Rigidbody2D));
            Inject();
            // Eight shots 0.4 s apart, 3.2 s in all, keep the gap at about 1 while eight bullets
            // exist; two quiet seconds later the shooter is back in its 4 to 10 range.
            for (var i = 0; i < 8; i++, EngineLoop.RunFor(0.4f)) gun.Shoot(shooter);
            Assert.InRange(hero.transform.position.x - shooter.position.x, 0.9f, 1.1f);
            Assert.Equal(8, Count("Bullet(Clone)"));
            EngineLoop.RunFor(2);
            Assert.InRange(hero.transform.position.x - shooter.position.x, 4f, 10f);
        }

        [Fact]
        public void E4_hot_dog_prepares_charges_on_the_runnig_clip_and_goes_back_on_stop()
        {
            Hero(8);
            var dog = Patrol(BehaviourType.HotDog, 0);
            var anim = Anim(dog.gameObject);
            anim.gameObject.AddComponent<HotDogEventList>();
            // HotDogBehaviour sits only on prepare; walk and runnig are plain one-second states.
            anim.AddState("prepare", 1, new HotDogBehaviour());
            anim.AddState("walk", 1);
            anim.AddState("runnig", 1);
            Inject();
            EngineLoop.RunFor(2.6f);
            Assert.True(anim.GetBool("IsAttacking"));
            var x = dog.transform.position.x;
            // On the walk clip the dog stands still; playing prepare and then runnig moves it more
            // than 3 units right within 0.7 s.
            anim.Play("walk");
            EngineLoop.RunFor(0.6f);
            Assert.Equal(x, dog.transform.position.x);

            anim.Play("prepare");
            anim.Play("runnig");
            EngineLoop.RunFor(0.7f);
            Assert.True(dog.transform.position.x > x + 3);

            // StopAttack with "stop" clears IsAttacking and sets Direction to -1 within 0.6 s.
            anim.SendMessage("StopAttack", "stop");
            EngineLoop.RunFor(0.6f);
            Assert.False(anim.GetBool("IsAttacking"));
            Assert.Equal(-1, anim.GetFloat("Direction"));
        }

        [Fact]
        public void E5_danger_sensors_raise_OnDanger_once_on_entering_danger()
        {
            // The wall at -10 is tagged PlayerBullet, the wall at 10 is untagged, the fire trigger
            // at 30 is tagged Projectile, and the only floor spans x -60 to -40.
            Wall(-10, 0, 10, 4, "main").tag = "PlayerBullet";
            Wall(10, 0, 10, 4, "main");
            At(new GameObject("Fire") { tag = "Projectile" }, 30).AddComponent<BoxCollider2D>().isTrigger = true;
            Wall(-50, -5, 20, 1);
            var sensors = new IDangerIndicator[] { Sensor<WallIndicator>(), Sensor<FireIndicator>(), Sensor<AbyssDangerIndicator>() };
            var raised = new int[3];
            for (var i = 0; i < 3; i++) { var n = i; sensors[i].OnDanger += (s, e) => raised[n]++; }
            // Each row moves all three sensors to x and gives running totals of OnDanger raises
            // for wall, fire and abyss. The tagged wall at -10 raises nothing, the plain wall at
            // 10 raises the wall sensor, x 30 raises fire and abyss, and a return to -50 leaves
            // the totals unchanged, so the second visit to 30 brings fire and abyss to 2.
            foreach (var (x, wall, fire, abyss) in new[] { (-50, 0, 0, 0), (-10, 0, 0, 0), (10, 1, 0, 0), (30, 1, 1, 1), (-50, 1, 1, 1), (30, 1, 2, 2), (-50, 1, 2, 2) })
            {
                foreach (var s in sensors) ((Component)s).transform.position = new Vector3(x, 0);
                EngineLoop.Frames(5);
                Assert.Equal(new[] { wall, fire, abyss }, raised);
            }
            Assert.False(sensors[1].IsInDanger || sensors[2].IsInDanger);
            ((Component)sensors[1]).transform.position = new Vector3(30, 0);
            EngineLoop.Frames(5);
            // An untagged trigger arriving where the fire sensor already sits in danger does not
            // clear IsInDanger.
            At(Make("Leaf", typeof(BoxCollider2D)), 30).GetComponent<BoxCollider2D>().isTrigger = true;
            EngineLoop.Frames(5);
            Assert.True(sensors[1].IsInDanger);
        }
    }
}
