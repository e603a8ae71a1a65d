/*
 * Builds the shared boss arena and the small factories the boss tests use to assemble scenes by
 * hand. A test first creates its objects through these factories, then calls Inject to fill empty
 * arrays and start dependency injection. It then advances the engine loop with Run or Until and
 * counts spawned clones by name. The arena's static game state is reset in the constructor, and
 * the hidden exit and the boss bar are kept in fields for the tests to check.
 */
using System;
using System.Linq;
using System.Reflection;
using Assets.Scripts;
using Assets.Scripts.Camera;
using Assets.Scripts.Enemy;
using Assets.Scripts.Enemy.Bosses.hellboss;
using Assets.Scripts.Enemy.Bosses.hellboss.AnimatorEvents;
using Com.LuisPedroFonseca.ProCamera2D;
using Enemy;
using Player;
using Things.Effects;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zenject;

namespace Game.Tests.Bosses
{
    // A boss arena: camera, transitions, boss bar, the hidden level exit; heroes, bosses and prefabs are built here.
    public abstract class BossScene : EngineTest
    {
        protected readonly bosshealthbar Bar;
        protected readonly GoToLevel Exit;

        protected BossScene()
        {
            // Dialog and difficulty state is static and outlives each test instance, so it is
            // reset here before every test; the difficulty test changes it again afterwards.
            Dialogs.Controller.IsActive = false;
            Statistic.Statistic.Difficulty = Manager.DifficultyLevel.Normal;
            Make("Camera", typeof(Camera), typeof(ProCamera2D), typeof(ProCamera2DShake));
            Make("Transitions", typeof(Transitions));
            Bar = Make("Bar", typeof(Image), typeof(bosshealthbar)).GetComponent<bosshealthbar>();
            Exit = Make("Exit", typeof(GoToLevel)).GetComponent<GoToLevel>();
            // Tests assert that the exit turns active only after the boss dies.
            Exit.gameObject.SetActive(false);
        }

        protected static PlayerHealth Hero(float x, float y)
        {
            var h = Make("Hero", typeof(Rigidbody2D), typeof(Animator));
            h.tag = "Player";
            h.layer = LayerMask.NameToLayer("player");
            // Zero gravity keeps the hero where he is placed, so tests can move him just by
            // setting his transform.
            h.GetComponent<Rigidbody2D>().gravityScale = 0;
            Box(h, 2, 3);
            h.transform.position = new Vector3(x, y);
            var hp = h.AddComponent<PlayerHealth>();
            hp.animator = h.GetComponent<Animator>();
            hp.charObject = Child(h, "Char", 0, 0, typeof(SpriteRenderer));
            hp.DeathEffect = Prefab("DeathEffect");
            return hp;
        }

        // A boss root (tag Enemy, kinematic body, box) with its animated skeleton child.
        protected static GameObject Boss(string name, float x, float y, out GameObject skeleton, params Type[] types)
        {
            // Rigidbody2D is prepended so the body exists before the listed components are added.
            // The 2x2 box below becomes the collider that DestroyExplosion uses as its area.
            var b = Make(name, types.Prepend(typeof(Rigidbody2D)).ToArray());
            b.tag = "Enemy";
            b.transform.position = new Vector3(x, y);
            Box(b, 2, 2);
            skeleton = Child(b, "Skeleton", 0, 0, typeof(Animator));
            var blast = b.AddComponent<DestroyExplosion>();
            blast.ExploitedArea = b.GetComponent<Collider2D>();
            blast.ExplosionEffect = blast.WeakPointEffect = Prefab("Blast");
            return b;
        }

        // The weak point a boss has: its plugin (internal to the game), the area it opens and the skeleton's events.
        protected static void WeakPoint(GameObject b, Animator anim)
        {
            // Set looks the field up by name among public fields; a name that matches nothing
            // makes GetField return null, and SetValue then throws.
            Set(b.AddComponent(Internal("Assets.Scripts.Enemy.Bosses.hellboss.WeakpointPlugin")), "Animator", anim);
            b.AddComponent<WeakPointActivity>().WeakpointArea = b.GetComponent<DestroyExplosion>();
            anim.gameObject.AddComponent<WeakPointEvents>();
        }

        protected static GameObject Adds(GameObject go, params Type[] types)
        {
            foreach (var t in types) go.AddComponent(t);
            return go;
        }

        protected static GameObject Child(GameObject parent, string name, float x = 0, float y = 0, params Type[] types)
        {
            var go = Make(name, types);
            // Passing false keeps the local transform, and the local position is set next, so (x,
            // y) is an offset from the parent. For an unrotated, unscaled parent at (10, 0), Child
            // at (-6, 0) sits at (4, 0).
            go.transform.SetParent(parent.transform, false);
            go.transform.localPosition = new Vector3(x, y);
            return go;
        }

        protected static GameObject At(string name, float x, float y, params Type[] types)
        {
            var go = Make(name, types);
            go.transform.position = new Vector3(x, y);
            return go;
        }

        // A wave of spawn points that summons call on.
        protected static RespawnPointsActivator Spawner(params int[] xs)
        {
            var spawner = At("Spawner", 0, 0, typeof(RespawnPointsActivator)).GetComponent<RespawnPointsActivator>();
            // Each x gets one activating point, all at y 0; Spawner(-5, 5) gives two points, and
            // the tests expect two summoned instances from it.
            spawner.BindedPoints = xs.Select(x => At("Spawn", x, 0, typeof(ActivatingObject)).GetComponent<ActivatingObject>()).ToArray();
            return spawner;
        }

        protected static BoxCollider2D Box(GameObject go, float w, float h, bool trigger = false)
        {
            var box = go.AddComponent<BoxCollider2D>();
            box.size = new Vector2(w, h);
            box.isTrigger = trigger;
            return box;
        }

        // A bullet-like prefab: a body without gravity.
        protected static GameObject Prefab(string name, params Type[] types)
        {
            var go = Make(name, types.Prepend(typeof(Rigidbody2D)).ToArray());
            go.GetComponent<Rigidbody2D>().gravityScale = 0;
            return EngineLoop.MakePrefab(go);
        }

        protected static void Set(Component c, string field, object value) => c.GetType().GetField(field).SetValue(c, value);

        protected static Type Internal(string name) => typeof(HellBossAI).Assembly.GetType(name);

        // Fills the arrays the prefabs leave empty (serialized arrays are never null), then a SceneContext with the
        // game's installer injects the scene.
        protected static SceneContext Inject()
        {
            foreach (var c in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
                foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    if (f.FieldType.IsArray && f.GetValue(c) == null)
                        f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
            var go = new GameObject("SceneContext");
            // The object stays inactive while SceneContext and its installer are added, so Awake
            // runs only on activation, once the installer is already in the list.
            go.SetActive(false);
            var ctx = go.AddComponent<SceneContext>();
            ctx.Installers.Add(go.AddComponent<GameInstaller>());
            go.SetActive(true);
            return ctx;
        }

        protected static void Run(float seconds) => EngineLoop.RunFor(seconds);

        protected void Until(Func<bool> done, float max = 10)
        {
            // done is checked before each frame, so a condition that is already true returns
            // without advancing time. Elapsed time is the number of frames times FrameDelta, and
            // the assert fails once it reaches max.
            for (var t = 0f; !done(); t += EngineLoop.FrameDelta)
            {
                Assert.True(t < max, "waited too long");
                EngineLoop.Frame();
            }
        }

        /// <summary>
        /// Instantiated copies carry the prefab name plus (Clone), so this counts spawned instances
        /// and never the prefab itself.
        /// </summary>
        protected static int Count(string prefab) =>
            UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name == prefab + "(Clone)");
    }
}
