using UnityEngine.SceneManagement;

namespace MoreMountains.CorgiEngine
{
    /// <summary>
    /// Scene loading entry point.
    /// </summary>
    public static class LoadingSceneManager
    {
        public static void LoadScene(string sceneToLoad)
        {
            SceneManager.LoadScene(sceneToLoad);
        }
    }
}
