/*
 * Inspector for Rigidbody2DSync. After the shared default inspector and sync warning, it draws the
 * two teleport thresholds, but only outside play mode and only while teleportEnabled is set.
 * Values are read and written through serialized properties, which are looked up by field name on
 * every inspector pass.
 */
using UnityEditor;
using UnityEngine;

namespace GameAnvil
{

    [CustomEditor(typeof(Rigidbody2DSync))]
    public class Rigidbody2DSyncEditor : MonoBehaviourSyncEditor
    {
        SerializedProperty teleportEnabled;
        SerializedProperty teleportIfDistanceGreaterThan;
        SerializedProperty teleportIfAngleGreaterThan;

        public override void OnInspectorGUI()
        {
            base.OnInspectorGUI();
            teleportEnabled = serializedObject.FindProperty("teleportEnabled");
            teleportIfDistanceGreaterThan = serializedObject.FindProperty("teleportIfDistanceGreaterThan");
            teleportIfAngleGreaterThan = serializedObject.FindProperty("teleportIfAngleGreaterThan");


            // In play mode only a note is shown, so the thresholds can't be changed while running.
            if (Application.isPlaying)
            {
                EditorGUILayout.HelpBox("Editing is disabled in play mode.", MessageType.Info);
            }
            else
            {
                var t = (Rigidbody2DSync)target;

                if (teleportEnabled.boolValue)
                {
                    // Each threshold gets its own 20-pixel row from SyncGUI, placed below the
                    // default inspector.
                    var distanceRect = SyncGUI.ContainerBody(20);
                    teleportIfDistanceGreaterThan.floatValue = EditorGUI.FloatField(distanceRect, "Teleport if distance greater than", teleportIfDistanceGreaterThan.floatValue);

                    var angleRect = SyncGUI.ContainerBody(20);
                    teleportIfAngleGreaterThan.floatValue = EditorGUI.FloatField(angleRect, "Teleport if angle greater than", teleportIfAngleGreaterThan.floatValue);
                    // Writes the edited values back to the target so they are kept and can be
                    // undone.
                    serializedObject.ApplyModifiedProperties();
                }

                if (GUI.changed)
                    EditorUtility.SetDirty(t);
            }
        }

    }
}
