// Stand-in for the Unity engine, written for this project: GameAnvil.Unity.Editor imports this namespace but calls nothing in it.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
