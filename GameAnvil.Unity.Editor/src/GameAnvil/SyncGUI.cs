/*
 * Layout helper for the sync inspectors. ContainerBody reserves a row in the current inspector
 * layout, stretches it slightly upward and paints a plain style behind it during repaint. It then
 * returns the rect for a control to fill.
 */
using UnityEditor;
using UnityEditor.AnimatedValues;
using UnityEngine;

namespace GameAnvil
{
    public class SyncGUI
    {

        static GUIStyle m_DefaultContainerStyle;

        public static GUIStyle DefaultContainerStyle
        {
            get
            {
                if (m_DefaultContainerStyle == null)
                {
                    m_DefaultContainerStyle = new GUIStyle();
                }

                return m_DefaultContainerStyle;
            }
        }
        public static Rect ContainerBody(float height)
        {
            return DoContainerBody(height);
        }
        
        static Rect DoContainerBody(float height)
        {
            Rect bodyRect = EditorGUILayout.GetControlRect(false, height);
            // Example: a 20-pixel row at y 100 spans 100 to 120, and after these shifts it spans
            // 97 to 118, which is 21 pixels high.
            bodyRect.yMin -= 3;
            bodyRect.yMax -= 2;
            int controlID = GUIUtility.GetControlID(FocusType.Passive, bodyRect);

            if (Event.current.type == EventType.Repaint)
            {
                DefaultContainerStyle.Draw(bodyRect, GUIContent.none, controlID);
            }

            return bodyRect;
        }
    }
}
