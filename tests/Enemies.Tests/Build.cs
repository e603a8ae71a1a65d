/*
 * Builds scenes for the enemy tests from plain objects in place of prefabs. Each helper creates a
 * GameObject, adds the given components and fills the fields a prefab would hold, mostly while the
 * object is still inactive, so setup that runs on activation finds them set. The constructor
 * resets the shared statistics. Tests combine the helpers, inject the scene last where the code
 * needs it, and read the result back through name and audio-clip counts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Enemy.Patrol;
using Enemy;
using Enemy.Patrol;
using Player;
using UnityEngine;
using Zenject;
using Object = UnityEngine.Object;

namespace Game.Tests.Enemies
{
    // Scene parts shared by the enemy tests: the hero, enemies as their prefabs hold them, the camera, the injection.
    public abstract class EnemyTest : EngineTest
    {
        /// <summary>
        /// One clip is shared by the patrol enemies' sound players and the balloon's fall, so a
        /// test can count its plays with Plays.
        /// </summary>
        protected readonly AudioClip Shout = new AudioClip("shout", 60);

        protected EnemyTest()
        {
            // These statics outlive a test, so each test starts from Normal difficulty and zero
            // kills; a test that needs another level sets it after this.
            Statistic.Statistic.Difficulty = Manager.DifficultyLevel.Normal;
            Assets.Scripts.Statistic.TempStatisticInfo.EnemyKills = 0;
        }

        protected int Plays(AudioClip clip) => Object.FindObjectsOfType<AudioSource>().Count(s => s.clip == clip);

        protected static GameObject Hero(float x, float y = 0)
        {
            var hero = new GameObject("Hero") { tag = "Player", layer = LayerMask.NameToLayer("player") };
            // The hero is built inactive so the added components' activation code runs at
            // SetActive(true), after the animator, body and death effect are set.
            hero.SetActive(false);
            hero.transform.position = new Vector3(x, y);
            // Without gravity, a hero placed in the air keeps his y.
            hero.AddComponent<Rigidbody2D>().gravityScale = 0;
            hero.AddComponent<BoxCollider2D>().size = new Vector2(1, 2);
            var health = hero.AddComponent<PlayerHealth>();
            health.animator = hero.AddComponent<Animator>();
            health.charObject = Child(hero, "Body", typeof(SpriteRenderer));
            health.DeathEffect = EngineLoop.MakePrefab(new GameObject("HeroDeath"));
            hero.SetActive(true);
            return hero;
        }

        // The hero standing on the ground with his controller off: the test plays his part.
        protected static GameObject StillHero(float x)
        {
            var hero = Hero(x);
            var c = hero.AddComponent<HeroController>();
            c.enabled = false;
            c.grounded = true;
            return hero;
        }

        protected static float Health(GameObject hero) => hero.GetComponent<PlayerHealth>().currentHealth;

        protected static GameObject Child(GameObject parent, string name, params Type[] types)
        {
            var child = Make(name, types);
            child.transform.SetParent(parent.transform, false);
            return child;
        }

        protected static GameObject At(GameObject go, float x, float y = 0)
        {
            go.transform.position = new Vector3(x, y);
            return go;
        }

        // An inactive enemy root tagged "Enemy" with its animated body as a child; the caller fills it and activates it.
        protected static GameObject Enemy(float x, float y, params Type[] types)
        {
            var e = new GameObject("Enemy") { tag = "Enemy" };
            e.SetActive(false);
            At(e, x, y);
            Child(e, "Body", typeof(Animator), typeof(SpriteRenderer));
            foreach (var t in types) e.AddComponent(t);
            var health = e.GetComponent<EnemyHealth>();
            // GetComponent gives null when no EnemyHealth was listed, and the anim wiring is then
            // skipped.
            if (health) health.anim = Anim(e);
            return e;
        }

        /// <summary>
        /// Passing true finds the body's Animator even while the root is still inactive.
        /// </summary>
        protected static Animator Anim(GameObject go) => go.GetComponentInChildren<Animator>(true);

        protected PatrolBehaviorPlugin Patrol(BehaviourType type, float x, params GameObject[] indicators)
        {
            var e = Enemy(x, 0, typeof(PatrolBehaviorPlugin), typeof(SoundPlayer));
            var p = e.GetComponent<PatrolBehaviorPlugin>();
            p.Type = type;
            p.Animator = Anim(e);
            p.DangerIndicators = indicators.ToList();
            // Every patrol enemy gets distances of 4 and 10 and a chase speed of 0.3; each test
            // picks only the type, the position and the danger indicators.
            p.MinimumDistance = 4;
            p.MaximumDistance = 10;
            p.ChaseSpeed = 0.3f;
            e.GetComponent<SoundPlayer>().Clip = Shout;
            e.SetActive(true);
            return p;
        }

        // The scene's SceneContext with the game's installer, added after the scene is built.
        protected static void Inject()
        {
            var ctx = new GameObject("SceneContext");
            ctx.SetActive(false);
            // The installer joins Installers while the context is inactive, so it is in place when
            // the context activates.
            ctx.AddComponent<SceneContext>().Installers.Add(ctx.AddComponent<GameInstaller>());
            ctx.SetActive(true);
        }

        protected static Camera Cam(float x, float y = 0)
        {
            var cam = At(new GameObject("Camera") { tag = "MainCamera" }, x, y).AddComponent<Camera>();
            // An orthographic size of 10 with aspect 2 gives a view 20 high and 40 wide around the
            // camera, so Cam(0) sees x from -20 to 20 and y from -10 to 10.
            cam.orthographicSize = 10;
            cam.aspect = 2;
            return cam;
        }

        protected static GameObject Wall(float x, float y, float w, float h, string layer = "main")
        {
            var wall = At(new GameObject("Wall") { layer = LayerMask.NameToLayer(layer) }, x, y);
            wall.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
            return wall;
        }

        protected static GameObject Prefab(string name, params Type[] types) => EngineLoop.MakePrefab(Make(name, types));

        protected static T Sighted<T>(T attack, float range) where T : EnemyAttack
        {
            attack.sightStart = Child(attack.gameObject, "Sight").transform;
            attack.attackEnd = Child(attack.gameObject, "End").transform;
            // The reach runs along the root's local x: Sighted(attack, 3) puts its end 3 units
            // out.
            attack.attackEnd.localPosition = new Vector3(range, 0);
            attack.anim = Anim(attack.gameObject);
            return attack;
        }

        protected static IDangerIndicator Sensor<T>() where T : Component, IDangerIndicator
        {
            var sensor = new GameObject(typeof(T).Name);
            // A kinematic body with a trigger collider lets the sensor detect overlaps without
            // being moved by physics.
            sensor.AddComponent<Rigidbody2D>().isKinematic = true;
            sensor.AddComponent<BoxCollider2D>().isTrigger = true;
            return sensor.AddComponent<T>();
        }

        /// <summary>
        /// Matching is by name prefix, so clones such as "Fish(Clone)" count under "Fish".
        /// </summary>
        protected static int Count(string name) => Object.FindObjectsOfType<Transform>().Count(t => t.name.StartsWith(name));
    }
}
