// Stand-in for the Unity editor, written for this project: GameAnvil.Unity.Editor imports these namespaces but calls nothing in them.
namespace UnityEditor.AnimatedValues
{
    public class AnimBool
    {
    }
}

namespace UnityEditor.SceneManagement
{
    public static class EditorSceneManager
    {
    }
}
