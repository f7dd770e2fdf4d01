// Stand-in for UnityEngine.SceneManagement: scenes are builders the host registers with EngineHost.
using System;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name) => this.name = name;

        public string name { get; }
    }

    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public class SceneManager
    {
        public static event UnityAction<Scene, Scene> activeSceneChanged;
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene(EngineHost.activeScene);

        /// <summary>The load happens at the end of a later frame, once allowSceneActivation is true.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName) => EngineHost.LoadSceneAsync(sceneName);

        internal static void Loaded(Scene previous, Scene scene)
        {
            foreach (UnityAction<Scene, Scene> handler in activeSceneChanged?.GetInvocationList() ?? Array.Empty<Delegate>())
            {
                EngineHost.Guard(() => handler(previous, scene));
            }
            foreach (UnityAction<Scene, LoadSceneMode> handler in sceneLoaded?.GetInvocationList() ?? Array.Empty<Delegate>())
            {
                // The mode is always reported as Single, whereas Unity passes the mode the load
                // used.
                EngineHost.Guard(() => handler(scene, LoadSceneMode.Single));
            }
        }

        internal static void ClearEvents()
        {
            activeSceneChanged = null;
            sceneLoaded = null;
        }
    }
}
