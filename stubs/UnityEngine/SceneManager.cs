// Stand-in for UnityEngine.SceneManagement: a load is done at the end of the frame, by the
// builder the host registered for the scene's name.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return new Scene { name = Engine.activeScene, buildIndex = Engine.activeSceneIndex };
        }

        public static void LoadScene(string sceneName)
        {
            Engine.RequestScene(sceneName);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.RequestScene(Engine.SceneName(sceneBuildIndex));
        }
    }
}
