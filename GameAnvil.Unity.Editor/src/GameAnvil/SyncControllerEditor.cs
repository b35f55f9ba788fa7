/*
 * Adds a GameObject menu entry that creates an object carrying a SyncController component, parents
 * it under the clicked object, records the creation for undo and selects it.
 */
using GameAnvil;
using UnityEditor;
using UnityEngine;

namespace GameAnvil
{
[CustomEditor(typeof(SyncController))]
public class SyncControllerEditor : Editor
{
    [MenuItem("GameObject/GameAnvil/SyncController")]
    public static void CreateSyncControllerGameObject(MenuCommand menuCommand)
    {
        // Create a custom game object
        GameObject go = new GameObject("SyncController", typeof(SyncController));
        GameObjectUtility.SetParentAndAlign(go, menuCommand.context as GameObject);
        Undo.RegisterCreatedObjectUndo(go, "Create " + go.name);
        Selection.activeObject = go;
    }
    
}
}
