/*
 * Static helpers that all hero tests share. Build loads the example level scene after saving
 * Normal difficulty. Armed builds on it: it destroys the loaded GameManager and hero, lets a
 * caller change the prefabs, then has a fresh Loader create a GameManager and hero with the chosen
 * starting weapons. The remaining members are small factories for ground, targets and bullet
 * prefabs, plus queries that find weapons and live shots with FindObjectOfType.
 */
using System;
using System.Linq;
using Assets.Scripts.PlayerItems;
using Example;
using Manager;
using PlayerItems;
using Statistic;
using Statistic.DataStorage;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Game.Tests.Hero
{
    // The example's level scene (example/LevelScene.cs) with what a hero job adds to it.
    public static class Level
    {
        /// <summary>
        /// Returns the first active instance found, or null if there is none.
        /// </summary>
        public static T Weapon<T>() where T : BaseWeapon => UnityEngine.Object.FindObjectOfType<T>();
        public static global::Shoot[] Shots => UnityEngine.Object.FindObjectsOfType<global::Shoot>();

        public static GameObject Go(string name, Vector3 pos, Transform parent = null, params Type[] types)
        {
            var go = new GameObject(name);
            // The parent is set before the position, so pos is a world position whatever the
            // parent is.
            go.transform.SetParent(parent);
            go.transform.position = pos;
            foreach (var t in types) go.AddComponent(t);
            return go;
        }

        public static T Get<T>(this GameObject go) where T : Component => go.GetComponent<T>();

        public static GameObject Ground(float x, float y, float width, string tag = "Untagged")
        {
            // The box is 1 unit high and centred at y − 0.5, which puts its top surface at y.
            var g = Go("Ground", new Vector3(x, y - 0.5f), null, typeof(BoxCollider2D));
            g.layer = LevelScene.Ground;
            g.tag = tag;
            g.Get<BoxCollider2D>().size = new Vector2(width, 1);
            return g;
        }

        public static GameObject Target(string tag, Vector3 pos, int health = 100)
        {
            var e = Go(tag, pos, null, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Enemy.EnemyHealth));
            // Kinematic, so a target stays where it was placed instead of falling.
            e.Get<Rigidbody2D>().isKinematic = true;
            e.tag = tag;
            e.Get<BoxCollider2D>().size = new Vector2(2, 4);
            e.Get<Enemy.EnemyHealth>().currentHealth = health;
            return e;
        }

        public static GameObject BulletPrefab(Type script)
        {
            var b = Go("Bullet", Vector3.zero, null, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(SpriteRenderer), script);
            b.Get<Rigidbody2D>().gravityScale = 0;
            b.Get<BoxCollider2D>().isTrigger = true;
            b.Get<BoxCollider2D>().size = new Vector2(0.5f, 0.2f);
            b.Get<SpriteRenderer>().sprite = new Sprite(new Vector2(0.5f, 0.2f));
            // The live object b is handed to EngineLoop.MakePrefab, and its result is what callers
            // get back.
            return EngineLoop.MakePrefab(b);
        }

        // Loads the example's scene as `scene`, on Normal difficulty; `extra` adds to it before its first Start.
        public static LevelScene Build(Action extra = null, string scene = "level-1")
        {
            // The difficulty is saved before loading, so the scene reads Normal.
            new SaveDataRepository().SaveAll(new GameInfo { Difficulty = DifficultyLevel.Normal });
            Action<Scene, LoadSceneMode> add = (s, m) => extra?.Invoke();
            // The handler is attached only for this load. The finally removes it even if Build
            // throws, so later scene loads do not run extra again.
            SceneManager.sceneLoaded += add;
            try { return LevelScene.Build(scene); }
            finally { SceneManager.sceneLoaded -= add; }
        }

        // That level where a second Loader puts in a GameManager with these initial weapons, and so a new hero,
        // from the example's prefabs as `change` leaves them.
        public static LevelScene Armed(params Type[] weapons) => Armed(null, "level-1", weapons);

        public static LevelScene Armed(Action<LevelScene> change, string scene, params Type[] weapons)
        {
            var s = Build(null, scene);
            // The loaded manager and hero are removed, so the ones the new Loader creates are the
            // only ones.
            UnityEngine.Object.Destroy(GameManager.instance.gameObject);
            UnityEngine.Object.Destroy(s.Hero);
            change?.Invoke(s);
            // This frame lets the Destroy calls above take effect before the Loader runs.
            EngineLoop.Frame();
            // A shell prefab for weapons derived from SleeveBaseWeapon, with its sound wired to
            // the same object's AudioSource.
            var sleeve = EngineLoop.MakePrefab(Go("Sleeve", Vector3.zero, null, typeof(Rigidbody2D), typeof(BoxCollider2D),
                typeof(Assets.Scripts.Things.Sleeve), typeof(AudioSource)));
            sleeve.Get<BoxCollider2D>().isTrigger = true;
            sleeve.Get<Assets.Scripts.Things.Sleeve>().sleeveSound = sleeve.Get<AudioSource>();
            s.GameManagerPrefab.Get<LevelManager>().InitialWeapons = weapons.Select(t =>
            {
                // Each type becomes a new GameObject carrying that weapon component. Every weapon
                // gets the scene's bullet prefab.
                var w = new GameObject(t.Name, t);
                w.Get<BaseWeapon>().Bullet = s.BulletPrefab;
                if (w.Get<SleeveBaseWeapon>()) w.Get<SleeveBaseWeapon>().SleeveObject = sleeve;
                // Only a Bazooka gets a GenericOffset, with horizontal size (2, 1).
                if (w.Get<Bazooka>()) w.AddComponent<GenericOffset>().HorizontalDimension = new Vector2(2, 1);
                return w;
            }).ToList();
            var loader = new GameObject("Loader");
            // The Loader stays inactive until gameManager is set, so the field is filled before
            // its component wakes on activation.
            loader.SetActive(false);
            loader.AddComponent<Loader>().gameManager = s.GameManagerPrefab;
            loader.SetActive(true);
            // This frame lets the Loader run and the new hero appear before the scene is returned.
            EngineLoop.Frame();
            return s;
        }
    }
}
