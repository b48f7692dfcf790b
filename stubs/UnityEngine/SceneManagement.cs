// Stand-in for the Unity engine (not Unity): UnityEngine.SceneManagement runs scenes the host registered.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Host.LoadSceneAsync(sceneName); }
        public static void LoadScene(string sceneName) { Host.LoadScene(sceneName); }
    }
}
