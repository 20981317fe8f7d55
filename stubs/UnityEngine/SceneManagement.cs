// Stand-in for UnityEngine.SceneManagement: no scene is in this build, so loading one fails and says so, as in the engine.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Debug.LogError($"The scene '{sceneName}' is not part of this build, so it can't be loaded.");
            return null;
        }
    }
}
