/*
 * Checks that DestroyExplosion, driven by WeakPointActivity, spawns Spark pieces as children of
 * the boss only while IsActive is set. Each piece lands inside the 4 by 2 area centred on the boss
 * at (10, 5), and each piece disappears about 2 s after it spawns.
 */
using System.Linq;
using Assets.Scripts.Enemy.Bosses.hellboss;
using Things.Effects;
using UnityEngine;
using Xunit;

namespace Game.Tests.Things
{
    public class T17Debris : ThingsTest
    {
        [Fact]
        public void T17_weak_point_bursts_debris_inside_its_area_while_active_and_each_piece_lasts_2s()
        {
            var boss = Make("Boss");
            var area = Child(boss, "area", typeof(BoxCollider2D)).GetComponent<BoxCollider2D>();
            area.size = new Vector2(4, 2);
            var burst = boss.AddComponent<DestroyExplosion>();
            burst.ExploitedArea = area;
            burst.ExplosionEffect = Prefab("Fire");
            burst.WeakPointEffect = Prefab("Spark");
            var weak = boss.AddComponent<WeakPointActivity>();
            weak.WeakpointArea = burst;
            MoveTo(boss.transform, 10, 5);
            // Spawned pieces are found by the (Clone) suffix among the boss's children.
            Transform[] Pieces() => boss.GetComponentsInChildren<Transform>().Where(t => t.name.EndsWith("(Clone)")).ToArray();
            EngineLoop.RunFor(1f);
            Assert.Empty(Pieces());

            weak.IsActive = true;
            EngineLoop.RunFor(1f);
            var sparks = Pieces();
            Assert.InRange(sparks.Length, 5, 7);
            Assert.All(sparks, s => Assert.True(s.name == "Spark(Clone)" && Mathf.Abs(s.position.x - 10) <= 2 && Mathf.Abs(s.position.y - 5) <= 1));
            weak.IsActive = false;
            // 1.3 s after stopping, the oldest pieces are past 2 s; by 2.1 s all of them are.
            EngineLoop.RunFor(1.3f);
            Assert.True(Pieces().Length < sparks.Length);
            EngineLoop.RunFor(0.8f);
            Assert.Empty(Pieces());
        }
    }
}
