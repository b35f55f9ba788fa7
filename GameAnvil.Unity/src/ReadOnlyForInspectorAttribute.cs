/*
 * Marker attribute with no members, used to flag fields in Unity's inspector.
 */
using UnityEngine;

namespace GameAnvil
{
    public class ReadOnlyForInspectorAttribute : PropertyAttribute
    {
    }
}
