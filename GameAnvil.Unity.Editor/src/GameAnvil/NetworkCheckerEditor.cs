/*
 * Adds a GameObject menu entry that creates an object carrying a NetworkChecker component, parents
 * it under the clicked object, records the creation for undo and selects it.
 */
using UnityEditor;
using GameAnvil;
using UnityEngine;

namespace GameAnvil
{
[CustomEditor(typeof(NetworkChecker))]
public class NetworkCheckerEditor : Editor
{
    [MenuItem("GameObject/GameAnvil/NetworkChecker")]
    public static void CreateNetworkCheckerGameObject(MenuCommand menuCommand)
    {
        // Create a custom game object
        GameObject go = new GameObject("NetworkChecker", typeof(NetworkChecker));
        GameObjectUtility.SetParentAndAlign(go, menuCommand.context as GameObject);
        Undo.RegisterCreatedObjectUndo(go, "Create " + go.name);
        Selection.activeObject = go;
    }
    
}
}
