// Stand-in for the Unity engine: SceneManager. There are no scene files: loading a scene destroys what
// is not kept with DontDestroyOnLoad at the end of the frame (see EngineLoop) and leaves it empty.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { EngineLoop.QueueSceneLoad(sceneName); }
    }
}
