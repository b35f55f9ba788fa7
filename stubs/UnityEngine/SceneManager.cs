// Stand-in for the Unity engine, written for this project: holds only what the GameAnvil Unity code calls.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Loads an empty scene: at the end of the frame every root object not kept by DontDestroyOnLoad is destroyed.
        public static void LoadScene(string sceneName)
        {
            foreach (var go in EngineLoop.objects.ToArray())
            {
                if (go.transform.parent == null && !go.keep)
                    Object.Destroy(go);
            }
        }
    }
}
