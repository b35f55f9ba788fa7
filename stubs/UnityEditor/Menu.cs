// Stand-in for the Unity editor, written for this project: holds only what the GameAnvil editor code calls.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityEditor
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class MenuItem : Attribute
    {
        public readonly string menuItem;

        /// <summary>
        /// Unity's MenuItem also takes isValidateFunction and priority; this stub keeps only the
        /// path, so validate functions and ordering are not supported.
        /// </summary>
        public MenuItem(string itemName)
        {
            menuItem = itemName;
        }
    }

    public sealed class MenuCommand
    {
        public Object context;

        public MenuCommand(Object inContext)
        {
            context = inContext;
        }
    }

    public static class EditorApplication
    {
        // Runs the [MenuItem] method with that path, as the hierarchy's context menu does on the selected object.
        public static bool ExecuteMenuItem(string menuItemPath)
        {
            foreach (var type in EditorTypes.All)
            {
                foreach (var method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    foreach (var item in method.GetCustomAttributes<MenuItem>())
                    {
                        if (item.menuItem != menuItemPath)
                            continue;
                        method.Invoke(null, method.GetParameters().Length == 1 ? new object[] { new MenuCommand(Selection.activeObject) } : null);
                        return true;
                    }
                }
            }
            return false;
        }
    }

    public static class Selection
    {
        public static Object activeObject { get; set; }
    }

    public static class GameObjectUtility
    {
        public static void SetParentAndAlign(GameObject child, GameObject parent)
        {
            if (parent == null)
                return;
            child.transform.SetParent(parent.transform, false);
            child.transform.localPosition = Vector3.zero;
            child.transform.localRotation = Quaternion.identity;
            child.transform.localScale = Vector3.one;
            child.layer = parent.layer;
        }
    }

    public static class Undo
    {
        static readonly Stack<Object> created = new Stack<Object>();

        public static void RegisterCreatedObjectUndo(Object objectToUndo, string name)
        {
            // The name is ignored and only creations are recorded, so PerformUndo can undo nothing
            // else, unlike Unity's full undo history.
            created.Push(objectToUndo);
        }

        // Undoes the last registered creation: the object is destroyed at once.
        public static void PerformUndo()
        {
            if (created.Count > 0)
                EngineLoop.DestroyNow(created.Pop());
        }
    }
}
