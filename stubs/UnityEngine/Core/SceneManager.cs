// Stand-in for the engine's scene management (UnityEngine.SceneManagement): loads take effect at the end of the frame; the host builds the new scene in sceneLoaded.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        private readonly string m_Name;

        internal Scene(string name)
        {
            m_Name = name;
        }

        public string name => m_Name ?? "";
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(string sceneName) => EngineCore.RequestLoad(sceneName, null);

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation();
            EngineCore.RequestLoad(sceneName, op);
            return op;
        }

        public static Scene GetActiveScene() => new Scene(EngineCore.activeScene);

        internal static void RaiseLoaded(string name) => sceneLoaded?.Invoke(new Scene(name), LoadSceneMode.Single);

        internal static void ClearHandlers() => sceneLoaded = null;
    }
}
