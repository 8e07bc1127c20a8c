// Stand-in for UnityEngine.SceneManagement: scenes are builders that the host registers with
// Engine.RegisterScene; a load happens at the end of the frame. An async load climbs to 0.9 and
// waits there for allowSceneActivation.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName, null);

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation();
            Engine.RequestScene(sceneName, op);
            return op;
        }
    }
}
