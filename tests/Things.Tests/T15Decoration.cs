/*
 * Checks that a ScarecrowTrigger sets Active after roughly 3 s on screen but not while it stays
 * off screen at x 100. Also checks that Coloring and Scaling randomise a bush. The 40 to 41 range
 * pins the hue shift to 40, and the scale's y lands between 0.5 and 2.2 but off 1, with x kept at
 * twice y and z set to 0.
 */
using _2dxFX;
using Assets.Scripts.Effects;
using Assets.Scripts.Things.ScareCrow;
using UnityEngine;
using Xunit;

namespace Game.Tests.Things
{
    public class T15Decoration : ThingsTest
    {
        [Fact]
        public void T15_scarecrow_waves_only_on_screen_and_decor_gets_its_random_hue_and_uniform_scale()
        {
            Cam();
            var crow = Make("Scarecrow", typeof(SpriteRenderer)).AddComponent<ScarecrowTrigger>();
            crow.Animator = Anim(crow.gameObject, "Active");
            var bush = Make("Bush", typeof(_2dxFX_ColorChange));
            bush.transform.localScale = new Vector3(2, 1, 3);
            // A fixed seed makes the random hue and scale draws the same on every run.
            Random.InitState(1);
            var hue = bush.AddComponent<Coloring>();
            hue.Min = 40;
            hue.Max = 41;
            bush.AddComponent<Scaling>();
            EngineLoop.RunFor(2.9f);
            Assert.False(crow.Animator.GetBool("Active"));
            EngineLoop.RunFor(0.2f);
            Assert.True(crow.Animator.GetBool("Active"));
            Assert.Equal(40, bush.GetComponent<_2dxFX_ColorChange>()._HueShift);
            var s = bush.transform.localScale;
            Assert.Equal(2 * s.y, s.x, 4);
            Assert.InRange(s.y, 0.5f, 2.2f);
            Assert.NotEqual(1, s.y);
            Assert.Equal(0, s.z);

            // Clearing Active makes the later checks start from false.
            crow.Animator.ResetTrigger("Active");
            MoveTo(crow, 100, 0);
            EngineLoop.RunFor(5f);
            Assert.False(crow.Animator.GetBool("Active"));
            MoveTo(crow, 0, 0);
            EngineLoop.RunFor(4.1f);
            Assert.True(crow.Animator.GetBool("Active"));
        }
    }
}
