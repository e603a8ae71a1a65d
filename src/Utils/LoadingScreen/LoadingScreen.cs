using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Utils.LoadingScreen
{
    // Level loading: levels are known by their scene names and loaded by build index. While a
    // level loads in the background the loading screen object stays up, across the load, until
    // the load is done.
    public class LoadingScreen : MonoBehaviour
    {
        public static string[] GetScenes()
        {
            var scenes = new string[SceneManager.sceneCountInBuildSettings];
            for (int i = 0; i < scenes.Length; i++)
            {
                scenes[i] = Path.GetFileNameWithoutExtension(SceneUtility.GetScenePathByBuildIndex(i));
            }
            return scenes;
        }

        // The build index of the scene, or -1 if the build has no such scene.
        public static int FindLevelByName(string name)
        {
            return System.Array.IndexOf(GetScenes(), name);
        }

        public static void Show(int index)
        {
            var screen = new GameObject("LoadingScreen").AddComponent<LoadingScreen>();
            DontDestroyOnLoad(screen.gameObject);
            screen.StartCoroutine(screen.Load(index));
        }

        public static void GotoWithoutLoading(string name)
        {
            SceneManager.LoadScene(name);
        }

        private IEnumerator Load(int index)
        {
            var operation = SceneManager.LoadSceneAsync(index);
            while (operation != null && !operation.isDone)
            {
                yield return null;
            }
            Destroy(gameObject);
        }
    }
}
