/*
 * Adds a GameObject menu entry that creates an object carrying a GameAnvilManager component,
 * parents it under the clicked object and selects it.
 */
using GameAnvil;
using UnityEditor;
using UnityEngine;

namespace GameAnvil
{
[CustomEditor(typeof(GameAnvilManager))]
    public class GameAnvilManagerEditor : Editor
    {
        [MenuItem("GameObject/GameAnvil/GameAnvilManager")]
        public static void CreateGameAnvilManagerGameObject(MenuCommand menuCommand)
        {
            // Create a custom game object
            GameObject go = new GameObject("GameAnvilManager", typeof(GameAnvilManager));
            GameObjectUtility.SetParentAndAlign(go, menuCommand.context as GameObject);
            // Registering after creation lets a single undo step remove the new object.
            Undo.RegisterCreatedObjectUndo(go, "Create " + go.name);
            Selection.activeObject = go;
        }
        
    }
}
