/*
 * Drives the GameAnvil editor code through the UnityEditor and UnityEngine types that the tests
 * run on. Menu items run through ExecuteMenuItem, and inspectors are made with Editor.CreateEditor
 * and drawn with OnInspectorGUI, their output read back as text lines from GUI.drawLog. Scene
 * makes the managers, and a following EngineLoop.Frame puts the editor in play mode. Dispose
 * resets the loop, the typed field values, the selection and the synchronization context after
 * each test, because all of them are static and shared.
 */
using Xunit;
using UnityEditor;
using UnityEngine;

namespace GameAnvil.Tests;

/// <summary>
/// The editor part (GameAnvil.Unity.Editor) on the editor stand-in, as the editor runs it: menu items on the selected
/// object, inspectors opened on a component (OnEnable) and drawn (OnInspectorGUI) before and in play mode.
/// </summary>
[Collection(nameof(ProtocolState))]
public class EditorTests : IDisposable
{
    /// <summary>
    /// The distance threshold's label, used both in expected lines and as the key for a typed
    /// value.
    /// </summary>
    private const string Distance = "Teleport if distance greater than";
    /// <summary>
    /// Captured at construction so that Dispose can restore whatever synchronization context the
    /// code under test sets.
    /// </summary>
    private readonly SynchronizationContext previous = SynchronizationContext.Current;

    [Theory]
    [InlineData("GameAnvilManager", typeof(GameAnvilManager))]
    [InlineData("NetworkChecker", typeof(NetworkChecker))]
    [InlineData("SyncController", typeof(SyncController))]
    public void MenuItem_CreatesItsObjectUnderTheContextObject(string item, Type component)
    {
        // The created object should inherit this layer, this parent and this position; selecting
        // the object makes it the menu item's context.
        var context = new GameObject("Context") { layer = 5 };
        context.transform.position = new Vector3(1, 2, 3);
        Selection.activeObject = context;

        // ExecuteMenuItem returns true only when an item exists at that path.
        Assert.True(EditorApplication.ExecuteMenuItem("GameObject/GameAnvil/" + item));

        var created = Assert.IsType<GameObject>(Selection.activeObject);
        Assert.Equal(item, created.name);
        Assert.Contains(component, created.GetComponents<Component>().Select(c => c.GetType()));
        Assert.Same(context.transform, created.transform.parent);
        Assert.Equal(context.transform.position, created.transform.position);
        Assert.Equal(5, created.layer);
        // Undo removes the created object; Unity's overloaded == makes a destroyed object equal to
        // null, which Assert.Null would not see.
        Undo.PerformUndo();
        Assert.True(created == null);
    }

    [Theory]
    [InlineData(typeof(RigidbodySync), false)]
    [InlineData(typeof(RigidbodySync), true)]
    [InlineData(typeof(Rigidbody2DSync), false)]
    [InlineData(typeof(Rigidbody2DSync), true)]
    public void RigidbodyInspector_DrawsTheThresholdsOnlyWhenTeleporting(Type type, bool teleport)
    {
        var editor = Open(new GameObject("Ball", type).GetComponent<MonoBehaviourSync>(), teleport);

        // The two threshold lines appear only with teleport on; 3 and 90 are the values drawn by
        // default.
        var expected = teleport
            ? new[] { "Teleport Enabled: True", Distance + ": 3", "Teleport if angle greater than: 90" }
            : new[] { "Teleport Enabled: False" };
        Assert.Equal(expected, Draw(editor));
    }

    [Theory]
    [InlineData(typeof(RigidbodySync))]
    [InlineData(typeof(Rigidbody2DSync))]
    public void RigidbodyInspector_WritesATypedThresholdToTheComponent(Type type)
    {
        var component = new GameObject("Ball", type).GetComponent<MonoBehaviourSync>();
        var editor = Open(component, true);

        // The typed dictionary holds what the next draw's field with this label returns, as if 7.5
        // had been typed.
        EditorGUI.typed[Distance] = 7.5f;
        Draw(editor);

        Assert.True(EditorUtility.IsDirty(component));
        // A new editor on the same component reads the stored 7.5 back.
        Assert.Contains(Distance + ": 7.5", Draw(Editor.CreateEditor(component)));
    }

    [Theory]
    [InlineData(typeof(RigidbodySync))]
    [InlineData(typeof(Rigidbody2DSync))]
    public void RigidbodyInspector_InPlayMode_ShowsNoThresholdsToEdit(Type type)
    {
        Scene();
        var component = new GameObject("Ball", type).GetComponent<MonoBehaviourSync>();
        Open(component, true);
        // The editor is opened before this frame, so it is drawn in play mode without having been
        // reopened.
        EngineLoop.Frame();

        Assert.Equal(new[] { "Teleport Enabled: True", "Info: Editing is disabled in play mode." }, Draw(Editor.CreateEditor(component)));
    }

    [Fact]
    public void RigidbodyInspector_WarnsWhenNoSyncIsFound()
    {
        Scene();
        var ball = new GameObject("Ball", typeof(RigidbodySync));
        EngineLoop.Frame();
        UnityEngine.Object.Destroy(ball.GetComponent<Sync>());
        // Destroy takes effect at the next frame, so a second Frame runs before the draw.
        EngineLoop.Frame();

        Assert.Contains("Warning: Unable to find a Sync Component on this GameObject or on any parent GameObject.",
            Draw(Editor.CreateEditor(ball.GetComponent<RigidbodySync>())));
    }

    [Theory]
    [InlineData(false, "Sync Components: Ball (RigidbodySync), Ball (TransformSync)")]
    [InlineData(true, "Sync Components: Ball (RigidbodySync)")]
    public void SyncInspector_RefreshesTheSyncComponentsOnlyOutsidePlayMode(bool playing, string expected)
    {
        Scene();
        var ball = new GameObject("Ball", typeof(RigidbodySync));
        if (playing) EngineLoop.Frame();
        // TransformSync is added after the optional frame, so only a refresh outside play mode
        // lists it.
        ball.AddComponent<TransformSync>();

        Assert.Contains(expected, Draw(Editor.CreateEditor(ball.GetComponent<Sync>())));
    }

    // The scene's managers, made at the root with the menu items.
    private static void Scene()
    {
        // With no selection, the menu items create the managers at the root.
        Selection.activeObject = null;
        EditorApplication.ExecuteMenuItem("GameObject/GameAnvil/GameAnvilManager");
        EditorApplication.ExecuteMenuItem("GameObject/GameAnvil/SyncController");
    }

    // Opens the inspector and sets the teleport toggle the default inspector draws, as a click on it does.
    private static Editor Open(Component component, bool teleport)
    {
        var editor = Editor.CreateEditor(component);
        editor.serializedObject.FindProperty("teleportEnabled").boolValue = teleport;
        editor.serializedObject.ApplyModifiedProperties();
        return editor;
    }

    /// <summary>
    /// Clears the shared log and the changed flag, draws once, and returns a copy, because the next
    /// Draw clears the log again.
    /// </summary>
    private static List<string> Draw(Editor editor)
    {
        GUI.drawLog.Clear();
        GUI.changed = false;
        editor.OnInspectorGUI();
        return GUI.drawLog.ToList();
    }

    public void Dispose()
    {
        // Static state is reset after each test so that no frame, typed value or selection leaks
        // into the next test.
        EngineLoop.Reset();
        EditorGUI.typed.Clear();
        Selection.activeObject = null;
        SynchronizationContext.SetSynchronizationContext(previous);
    }
}
