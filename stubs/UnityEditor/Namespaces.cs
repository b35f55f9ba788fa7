// Stand-in for the Unity editor, written for this project: 004 imports these namespaces but calls nothing in them.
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
