/*
 * Checks SpriteLighting. Each sprite's colour is 0.2 ambient plus the red of every light in range
 * with no Main-layer collider in the way, and a destroyed light stops counting.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests.Things
{
    public class T21Lighting : ThingsTest
    {
        [Fact]
        public void T21_sprites_take_ambient_plus_lights_in_range_unless_a_caster_stands_between_or_a_light_goes()
        {
            Cam();
            Light Lamp(float x, float z, float range)
            {
                var l = Make("Lamp", typeof(Light)).GetComponent<Light>();
                l.transform.position = new Vector3(x, 0, z);
                l.range = range;
                l.color = Color.red;
                return l;
            }
            Lamp(0, -1, 2);
            var far = Lamp(3, -2, 3);
            var wall = Make("Wall", typeof(BoxCollider));
            wall.GetComponent<BoxCollider>().size = new Vector3(1, 1, 0.5f);
            wall.transform.position = new Vector3(3, 0, -1);
            wall.layer = Main;
            SpriteRenderer Sprite(float x)
            {
                var s = Make("Sprite", typeof(SpriteRenderer), typeof(SpriteLighting));
                s.transform.position = new Vector3(x, 0);
                s.GetComponent<SpriteLighting>().ShadowCastingLayers = 1 << Main;
                return s.GetComponent<SpriteRenderer>();
            }
            var lit = Sprite(0);
            var shaded = Sprite(3);
            EngineLoop.Frame();
            // The lamp at (0, 0, -1) is 1 from this sprite and has range 2, so d/r squared is 0.25
            // and red gains 1/(1+25*0.25), about 0.138. The far lamp, about 3.6 away with range 3,
            // adds nothing.
            Assert.Equal(0.2f + 1f / (1 + 25 * 0.25f), lit.color.r, 3);
            Assert.Equal(0.2f, lit.color.g, 3);
            // The far lamp is 2 from this sprite, but the wall at (3, 0, -1) blocks it, and the
            // near lamp, about 3.16 away, is out of its range 2.
            Assert.Equal(new Color(0.2f, 0.2f, 0.2f), shaded.color);

            wall.layer = EnemyLayer;
            EngineLoop.Frames(30);
            // With the wall moved off Main, d/r is 2/3, which gives 1/(1+25*4/9).
            Assert.Equal(0.2f + 1f / (1 + 25 * 4 / 9f), shaded.color.r, 3);
            Assert.Equal(0.2f, shaded.color.b, 3);

            Sprite(6); // a step behind the others in its pass over the shared lights
            EngineLoop.Frame();
            Object.Destroy(far.gameObject);
            EngineLoop.Frames(6);
            Assert.Equal(new Color(0.2f, 0.2f, 0.2f), shaded.color);
        }
    }
}
