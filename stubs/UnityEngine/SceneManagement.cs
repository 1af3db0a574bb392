// Stand-in for the Unity engine: scene loading. Scenes are empty; a load only clears the old one.
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }

        public string path
        {
            get { return "Assets/Scenes/" + name + ".unity"; }
        }
    }

    public static class SceneManager
    {
        private static string activeScene = "";

        public static Scene GetActiveScene()
        {
            return new Scene { name = activeScene };
        }

        /// <summary>
        /// Only one scene is loaded at a time, so the first scene is the active one.
        /// </summary>
        public static Scene GetSceneAt(int index)
        {
            return GetActiveScene();
        }

        /// <summary>
        /// Destroys every root object not kept by DontDestroyOnLoad and makes the new scene active.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            foreach (GameObject go in Player.objects.ToArray().Where(go => go.transform.parent == null && !go.keptOnLoad))
            {
                go.DestroyNow();
            }
            activeScene = sceneName;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation operation = new AsyncOperation(sceneName);
            Player.operations.Add(operation);
            return operation;
        }
    }
}
