// Stand-in for the Unity engine: scenes. The host lists the build's scenes and fills each one in sceneLoaded.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        // Stand-in only: the scene names of the build, in build order.
        public static List<string> scenesInBuild = new List<string>();
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        static Scene active = new Scene { name = "", buildIndex = -1 };
        static string pending;

        public static Scene GetActiveScene() => active;

        /// <summary>
        /// An index outside the build list becomes the name "#" plus the index, so it fails the
        /// by-name check and logs that message. Unity logs its own error about the build index
        /// instead.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) =>
            LoadScene(sceneBuildIndex >= 0 && sceneBuildIndex < scenesInBuild.Count ? scenesInBuild[sceneBuildIndex] : "#" + sceneBuildIndex);

        // The load happens at the end of the frame.
        public static void LoadScene(string sceneName)
        {
            if (!scenesInBuild.Contains(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            pending = sceneName;
        }

        internal static void LoadPending()
        {
            if (pending == null)
            {
                return;
            }
            foreach (GameObject g in GameObject.all.Where(g => g.InScene && !g.transform.root.gameObject.kept).ToList())
            {
                Engine.Kill(g);
            }
            active = new Scene { name = pending, buildIndex = scenesInBuild.IndexOf(pending) };
            pending = null;
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            scenesInBuild.Clear();
            sceneLoaded = null;
            active = new Scene { name = "", buildIndex = -1 };
            pending = null;
        }
    }
}
