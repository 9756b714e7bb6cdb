// Stand-in for the Unity engine: scene loading through the builders the host registered (EngineHost.RegisterScene).
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        // Raised after a scene is built and its objects are awake.
        public static event System.Action<Scene, LoadSceneMode> sceneLoaded;
        internal static void RaiseLoaded()
        {
            if (sceneLoaded == null) return;
            foreach (System.Action<Scene, LoadSceneMode> h in sceneLoaded.GetInvocationList())
            {
                try { h(GetActiveScene(), LoadSceneMode.Single); }
                catch (System.Exception e) { Debug.LogException(e); }
            }
        }

        // Called during a frame it happens at the end of that frame, outside a frame at once.
        public static void LoadScene(string sceneName) => EngineHost.LoadScene(sceneName);
        public static Scene GetActiveScene() => new Scene { name = EngineHost._activeScene };
    }
}
