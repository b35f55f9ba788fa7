// Stand-in for the Unity editor, written for this project: holds only what the GameAnvil editor code calls.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace UnityEditor
{
    public enum MessageType
    {
        Info = 1,
        Warning = 2
    }

    // Controls draw through GUI.drawLog; with no user input a field returns the value it was given.
    public static class EditorGUILayout
    {
        public static void HelpBox(string message, MessageType type)
        {
            GUI.Draw(type + ": " + message);
        }

        public static Rect GetControlRect(bool hasLabel, float height)
        {
            return new Rect { height = height };
        }
    }

    public static class EditorGUI
    {
        // What the user types into a field, by label: the next draw of that field returns it once and sets GUI.changed.
        public static readonly Dictionary<string, float> typed = new Dictionary<string, float>();

        public static float FloatField(Rect position, string label, float value)
        {
            if (typed.Remove(label, out var entered))
            {
                value = entered;
                GUI.changed = true;
            }
            GUI.Draw(label + ": " + value.ToString(CultureInfo.InvariantCulture));
            return value;
        }
    }

    public static class EditorUtility
    {
        static readonly HashSet<Object> dirty = new HashSet<Object>();

        public static void SetDirty(Object target)
        {
            dirty.Add(target);
        }

        public static bool IsDirty(Object target)
        {
            return dirty.Contains(target);
        }
    }
}
