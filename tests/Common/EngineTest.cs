using System;
using System.IO;
using UnityEngine;

namespace Game.Tests
{
    // Each test starts from an empty engine world and its own save folder; a script that threw inside a message
    // (logged and swallowed by the engine) or an error log fails the test.
    public abstract class EngineTest : IDisposable
    {
        readonly StringWriter _log = new StringWriter();
        readonly TextWriter _stderr = Console.Error;
        // An error the code itself logs on purpose for what the test feeds it: it must be logged, and is let through.
        protected string ExpectedError;

        protected EngineTest()
        {
            Console.SetError(_log);
            EngineLoop.Reset();
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            PlayerPrefs.DeleteAll();
        }

        public void Dispose()
        {
            EngineLoop.Reset();
            Console.SetError(_stderr);
            var log = _log.ToString();
            if (ExpectedError != null) Xunit.Assert.Contains(ExpectedError = "Error: " + ExpectedError, log);
            Xunit.Assert.DoesNotMatch("Error|Exception", ExpectedError == null ? log : log.Replace(ExpectedError, ""));
        }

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
