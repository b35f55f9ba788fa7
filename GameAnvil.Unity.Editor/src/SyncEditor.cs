/*
 * Inspector for Sync that, when opened outside play mode, has the inspected Sync search for its
 * sync components.
 */
using UnityEditor;
using UnityEditor.AnimatedValues;
using UnityEditor.SceneManagement;
using UnityEngine;
using UnityEngine.SceneManagement;

[CustomEditor(typeof(GameAnvil.Sync))]
public class SyncEditor : Editor
{
    private GameAnvil.Sync sync;

    public void OnEnable()
    {
        sync = (GameAnvil.Sync)target;

        if (!Application.isPlaying)
            sync.FindSyncComponents();
    }
}
