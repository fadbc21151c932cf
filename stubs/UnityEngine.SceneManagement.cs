// Stand-in for Unity's scene loading (UnityEngine.SceneManagement), not Unity's code: a load takes
// effect at the end of the frame, when the example program's builder for that scene runs.
namespace UnityEngine.SceneManagement
{
    public class AsyncOperation { }

    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            Engine.RequestScene(sceneBuildIndex);
            return new AsyncOperation();
        }
    }
}
