using System;
using System.IO;
using UnityEngine;

namespace Game.Tests
{
    // Each test starts from an empty engine world and its own save folder.
    public abstract class EngineTest : IDisposable
    {
        protected EngineTest()
        {
            EngineLoop.Reset();
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            PlayerPrefs.DeleteAll();
        }

        public void Dispose() => EngineLoop.Reset();

        protected static GameObject Make(string name, params Type[] components)
        {
            var go = new GameObject(name);
            foreach (var type in components) go.AddComponent(type);
            return go;
        }

        protected static void Press(KeyCode key, int frames = 1)
        {
            Input.SetKey(key, true);
            EngineLoop.Frames(frames);
            Input.SetKey(key, false);
            EngineLoop.Frame();
        }
    }
}
