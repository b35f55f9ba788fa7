// Does the Unity editor's part for the editor code (GameAnvil.Unity.Editor) on the stand-ins: runs the GameObject/GameAnvil menu items
// on a selected object, then opens the sync components' inspectors outside play mode and in it.
// dotnet run --project examples/UnityEditorHost
using System;
using System.Linq;
using GameAnvil;
using UnityEditor;
using UnityEngine;

var scene = new GameObject("Scene");
foreach (var item in new[] { "GameAnvilManager", "NetworkChecker", "SyncController" })
{
    Selection.activeObject = scene;
    EditorApplication.ExecuteMenuItem("GameObject/GameAnvil/" + item);
    var created = (GameObject)Selection.activeObject;
    var components = string.Join(", ", created.GetComponents<Component>().Select(c => c.GetType().Name));
    Console.WriteLine($"Menu {item}: created '{created.name}' under '{created.transform.parent.gameObject.name}' with {components}");
}

var ball = new GameObject("Ball", typeof(RigidbodySync));
var disc = new GameObject("Disc", typeof(Rigidbody2DSync));
Inspect(ball.GetComponent<RigidbodySync>(), "teleportEnabled");
Inspect(disc.GetComponent<Rigidbody2DSync>(), null);
Inspect(ball.GetComponent<Sync>(), null);

Console.WriteLine("== play mode");
EngineLoop.Frame();
Inspect(ball.GetComponent<RigidbodySync>(), null);
Inspect(disc.GetComponent<Rigidbody2DSync>(), null);
EngineLoop.Reset();

// Opens the inspector as the editor does when the object is selected; a toggle turned on first is the user's click.
static void Inspect(Component component, string toggle)
{
    Console.WriteLine($"-- {component.GetType().Name} on {component.name}{(toggle == null ? "" : ", " + toggle + " turned on")}:");
    var editor = Editor.CreateEditor(component);
    if (toggle != null)
    {
        editor.serializedObject.FindProperty(toggle).boolValue = true;
        editor.serializedObject.ApplyModifiedProperties();
    }
    GUI.changed = false;
    editor.OnInspectorGUI();
}
