// Stand-in for the Unity engine: SceneManager; the scene is built at the end of the frame from what the host registered.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.LoadScene(sceneName);
        }
    }
}
