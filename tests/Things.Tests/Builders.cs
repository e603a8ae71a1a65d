/*
 * Shared base for the Things tests: builds minimal level objects through Make and EngineLoop and
 * resets static game state before each test. Hero and Foe both go through Body, so each gets a
 * gravity-free Rigidbody2D, a BoxCollider2D and an Animator, and they differ only in tag, layer
 * and health script. Crate reuses Foe but drops the Enemy tag. Level must be given a hero that
 * already exists, since it hangs the weapon list, controller and counters on him and puts the
 * start point at his position.
 */
using System;
using Com.LuisPedroFonseca.ProCamera2D;
using Enemy;
using Player;
using UnityEngine;

namespace Game.Tests.Things
{
    // Minimal prefabs of a level: the hero, an enemy, a trigger/collider object, the camera.
    public abstract class ThingsTest : EngineTest
    {
        /// <summary>
        /// Layer indices given to Ground, Hero and Foe objects.
        /// </summary>
        protected const int Main = 8, PlayerLayer = 9, EnemyLayer = 10;

        /// <summary>
        /// xUnit builds a new instance for each test, so this runs before every test, setting
        /// Difficulty back to Normal and clearing pause state; a test that needs another difficulty
        /// sets it afterwards, as T08 does with Hard.
        /// </summary>
        protected ThingsTest()
        {
            Statistic.Statistic.Difficulty = Manager.DifficultyLevel.Normal;
            Utils.Pause.ClearState();
        }

        protected static GameObject Prefab(string name, params Type[] types) => EngineLoop.MakePrefab(Make(name, types));

        protected static AudioClip Clip(string name = "clip") => new AudioClip(name, 1f);

        /// <summary>
        /// Counts scene AudioSources that hold this exact clip and are playing, so 1 means exactly
        /// one playback is running.
        /// </summary>
        protected static int Playing(AudioClip clip)
        {
            var n = 0;
            foreach (var s in UnityEngine.Object.FindObjectsOfType<AudioSource>()) if (s.clip == clip && s.isPlaying) n++;
            return n;
        }

        /// <summary>
        /// Reuses the object's Animator if it has one, else adds one, and registers each name as a
        /// Trigger parameter so tests can read it with GetBool.
        /// </summary>
        protected static Animator Anim(GameObject go, params string[] triggers)
        {
            var a = go.GetComponent<Animator>() ?? go.AddComponent<Animator>();
            a.SetParameters(Array.ConvertAll(triggers, t => new AnimatorControllerParameter { name = t, type = AnimatorControllerParameterType.Trigger }));
            return a;
        }

        // A body without gravity, so it stays where it is put.
        static GameObject Body(string name, string tag, int layer, float x, float y)
        {
            var go = Make(name, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Animator));
            go.tag = tag;
            go.layer = layer;
            go.transform.position = new Vector3(x, y);
            go.GetComponent<Rigidbody2D>().gravityScale = 0;
            return go;
        }

        protected static PlayerHealth Hero(float x = 0, float y = 0)
        {
            var go = Body("Hero", "Player", PlayerLayer, x, y);
            var h = go.AddComponent<PlayerHealth>();
            h.animator = go.GetComponent<Animator>();
            h.charObject = Child(go, "char", typeof(SpriteRenderer));
            h.DeathEffect = Prefab("HeroDeath");
            return h;
        }

        protected static EnemyHealth Foe(float x = 0, float y = 0, string name = "Enemy")
        {
            var go = Body(name, "Enemy", EnemyLayer, x, y);
            var e = go.AddComponent<EnemyHealth>();
            e.anim = go.GetComponent<Animator>();
            return e;
        }

        /// <summary>
        /// Same body as an enemy but tagged Untagged; the tests expect its Left to stay 100 under
        /// blasts, fire and mines.
        /// </summary>
        protected static EnemyHealth Crate(float x, float y)
        {
            var c = Foe(x, y, "Crate");
            c.tag = "Untagged";
            return c;
        }

        // Solid ground on the "main" layer.
        protected static void Ground(float x, float y, float width)
        {
            var g = Make("Ground", typeof(BoxCollider2D));
            g.layer = Main;
            // The box is width by 1 with no Rigidbody2D, so it stays put; T11 drops creatures onto
            // it.
            g.GetComponent<BoxCollider2D>().size = new Vector2(width, 1);
            MoveTo(g.transform, x, y);
        }

        // A level object with a box collider (a trigger unless solid) and its script.
        protected static T Thing<T>(float x = 0, float y = 0, float size = 1, bool trigger = true) where T : Component
        {
            var go = Make(typeof(T).Name, typeof(BoxCollider2D));
            go.transform.position = new Vector3(x, y);
            var box = go.GetComponent<BoxCollider2D>();
            // size sets both width and height, so a size of 4 gives a 4 by 4 box.
            box.size = new Vector2(size, size);
            box.isTrigger = trigger;
            return go.AddComponent<T>();
        }

        protected static GameObject Child(GameObject parent, string name, params Type[] types)
        {
            var go = Make(name, types);
            // With worldPositionStays false the child keeps its local transform values, so it sits
            // relative to the parent; tests then set localPosition for offsets such as the car's
            // edge or the rocket muzzle.
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        protected static GameObject Cam(params Type[] extra)
        {
            var go = Make("Main Camera", typeof(Camera), typeof(ProCamera2D), typeof(ProCamera2DTransitionsFX));
            foreach (var t in extra) go.AddComponent(t);
            go.tag = "MainCamera";
            // T03 checks that a blast shake moves the camera away from exactly this point.
            go.transform.position = new Vector3(0, 0, -10);
            return go;
        }

        // A level around the hero: camera, weapon list, counters, the start point under him and the LevelManager.
        protected static Manager.LevelManager Level(PlayerHealth hero)
        {
            Cam();
            hero.gameObject.AddComponent<PlayerItems.ItemsList>();
            hero.gameObject.AddComponent<HeroController>().enabled = false;
            foreach (var t in new[] { typeof(GrenadeCounter), typeof(MolotovCounter) })
                ((BaseCounter)Make(t.Name, typeof(UnityEngine.UI.Text)).AddComponent(t)).textgameobject = GameObject.Find(t.Name);
            Make("Start", typeof(Assets.Scripts.Player.StartPoint)).transform.position = hero.transform.position;
            // Made last, after the camera, hero components, counters and start point exist.
            return Make("Level").AddComponent<Manager.LevelManager>();
        }

        /// <summary>
        /// The two-argument Vector3 sets z to 0.
        /// </summary>
        protected static void MoveTo(Component c, float x, float y) => c.transform.position = new Vector3(x, y);
    }
}
