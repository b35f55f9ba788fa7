// Stand-in for the Unity engine, written for this project: holds only what the GameAnvil Unity code calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // There is no screen: what the GUI draws is kept as text lines in drawLog (and printed).
    public static class GUI
    {
        public static readonly List<string> drawLog = new List<string>();

        public static bool changed { get; set; }

        internal static void Draw(string line)
        {
            drawLog.Add(line);
            Console.WriteLine(line);
        }
    }

    public struct Rect
    {
        public float y;
        public float height;

        public float yMin
        {
            get => y;
            set { height += y - value; y = value; }
        }

        public float yMax
        {
            get => y + height;
            set => height = value - y;
        }
    }

    public class GUIContent
    {
        public static readonly GUIContent none = new GUIContent();

        public string text = "";
    }

    public class GUIStyle
    {
        public void Draw(Rect position, GUIContent content, int controlID)
        {
            if (content.text.Length > 0)
                GUI.Draw(content.text);
        }
    }

    public enum FocusType
    {
        Passive = 2
    }

    public static class GUIUtility
    {
        static int lastControlID;

        public static int GetControlID(FocusType focus, Rect position)
        {
            return ++lastControlID;
        }
    }

    public enum EventType
    {
        Repaint = 7
    }

    // Inspectors are drawn once, in one repaint pass.
    public sealed class Event
    {
        public static Event current { get; } = new Event();

        public EventType type = EventType.Repaint;
    }
}
