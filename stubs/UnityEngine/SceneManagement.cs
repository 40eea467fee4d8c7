// Stand-in for UnityEngine.SceneManagement.SceneManager (Unity engine): scene loads by name or build index, done at the end of the frame.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { Host.RequestLoad(null, sceneBuildIndex); }
        public static void LoadScene(string sceneName) { Host.RequestLoad(sceneName, -1); }
    }
}
