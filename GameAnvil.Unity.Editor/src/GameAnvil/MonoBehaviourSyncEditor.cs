/*
 * Base inspector for the Rigidbody sync editors. It draws the default inspector, then shows a
 * warning when the target's sync field is null. Subclasses call it first and draw their own fields
 * below.
 */
using UnityEditor;
using UnityEngine;

namespace GameAnvil
{
    [CustomEditor(typeof(MonoBehaviourSync))]
    public abstract class MonoBehaviourSyncEditor : Editor
    {
        MonoBehaviourSync mbTarget;

        void OnEnable()
        {
            mbTarget = target as MonoBehaviourSync;
        }

        public override void OnInspectorGUI()
        {
            mbTarget = target as MonoBehaviourSync;
            base.OnInspectorGUI();
            if (mbTarget.sync == null)
            {
                EditorGUILayout.HelpBox("Unable to find a Sync Component on this GameObject or on any parent GameObject.", MessageType.Warning);
            }
        }
    }
}
