// Stand-in for the Unity engine: scenes. Scenes are not files here: the host registers, for each
// scene name, how to build its root objects. LoadScene swaps scenes at the end of the frame:
// objects not kept with DontDestroyOnLoad are destroyed, the new scene is built, then Awake and
// OnEnable run on its objects (Start on the next frame).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }

        /// <summary>Host: the root objects, those kept on load included.</summary>
        public GameObject[] GetRootGameObjects() => PlayerLoop.roots.ToArray();
    }

    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> registry = new Dictionary<string, Action>();
        private static string active = "";
        private static string pending;

        /// <summary>Host: how the scene of that name builds its root objects.</summary>
        public static void Register(string sceneName, Action build) { registry[sceneName] = build; }

        public static Scene GetActiveScene() => new Scene { name = active };

        public static void LoadScene(string sceneName)
        {
            if (!registry.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            pending = sceneName;
            PlayerLoop.frameEnded -= Swap;
            PlayerLoop.frameEnded += Swap;
        }

        private static void Swap()
        {
            if (pending == null) return;
            string next = pending;
            pending = null;
            PlayerLoop.DestroyAll(false);
            active = next;
            var before = new HashSet<GameObject>(PlayerLoop.roots);
            PlayerLoop.loadingScene = true;
            try
            {
                registry[next]();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                PlayerLoop.loadingScene = false;
            }
            foreach (GameObject root in PlayerLoop.roots.ToArray())
                if (!before.Contains(root) && root.activeInHierarchy) PlayerLoop.PropagateActive(root, true);
        }
    }
}
