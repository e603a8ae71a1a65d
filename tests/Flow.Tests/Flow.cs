using System;
using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Game.Tests.Flow
{
    // Shared set-up of the flow tests: objects as a scene would hold them, and the scene loads seen.
    public abstract class FlowTest : EngineTest, IDisposable
    {
        protected readonly List<string> Loads = new List<string>();

        protected FlowTest() => SceneManager.sceneLoaded += OnLoaded;
        void OnLoaded(Scene s, LoadSceneMode m) => Loads.Add(s.name);
        void IDisposable.Dispose()
        {
            SceneManager.sceneLoaded -= OnLoaded;
            Dispose();
        }

        // What the scene of that name holds, for this test only.
        protected void OnLoad(string scene, Action build) => SceneManager.RegisterSceneBuilder(scene, build);

        protected static string Scene => SceneManager.GetActiveScene().name;

        // Adds T to a new object; its fields are set before Awake, as a scene's serialized values are.
        protected static T Add<T>(string name, Action<T> set = null, Transform parent = null) where T : Component
        {
            var go = new GameObject(name);
            go.SetActive(false);
            if (parent) go.transform.SetParent(parent);
            var c = go.AddComponent<T>();
            set?.Invoke(c);
            go.SetActive(true);
            return c;
        }

        protected static T With<T>(Component c) where T : Component => c.gameObject.AddComponent<T>();

        protected static ProCamera2D Camera()
        {
            var cam = Add<UnityEngine.Camera>("Main Camera", c => c.tag = "MainCamera");
            With<ProCamera2DTransitionsFX>(cam);
            With<Assets.Scripts.Camera.CameraScript>(cam);
            return With<ProCamera2D>(cam);
        }

        protected static void InLevel(string id = "level-1") { Camera(); global::Statistic.Statistic.InitLevel(id); }

        // The example's level scene (Loader -> GameManager -> LevelManager, StartPoint, camera, HUD), loaded as "level-1".
        // `extra` adds objects to that scene before its first Start, as parts of the scene.
        protected Example.LevelScene Level(Action extra = null)
        {
            Action<Scene, LoadSceneMode> add = (s, m) => extra?.Invoke();
            SceneManager.sceneLoaded += add;
            try { return Example.LevelScene.Build(); }
            finally { SceneManager.sceneLoaded -= add; }
        }

        // How far the hero walks right in half a second (0 while he is frozen).
        protected static float HeroX(Example.LevelScene s)
        {
            var x = s.Hero.transform.position.x;
            Input.SetKey(KeyCode.D, true);
            EngineLoop.RunFor(0.5f);
            Input.SetKey(KeyCode.D, false);
            EngineLoop.Frame();
            return s.Hero.transform.position.x - x;
        }

        protected static void Click(Button b) => b.onClick.Invoke();
    }
}
