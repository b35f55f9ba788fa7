// Stand-in for the Unity engine, written for this project: holds only what the GameAnvil Unity code calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// This stub fixes the step at 0.02 seconds and gives no setter, while Unity lets code
        /// assign Time.fixedDeltaTime.
        /// </summary>
        public static float fixedDeltaTime { get; } = 0.02f;
        public static float realtimeSinceStartup => (float)EngineLoop.clock.Elapsed.TotalSeconds;
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    // The host sets what the device would report.
    public static class Application
    {
        public static bool isPlaying { get; set; }
        /// <summary>
        /// This stub fixes the rate at -1 with no setter, while Unity lets code assign
        /// Application.targetFrameRate.
        /// </summary>
        public static int targetFrameRate { get; } = -1;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        internal static void LogException(Exception exception)
        {
            LogError(exception);
        }
    }

    // Assets come from the host: RegisterPrefab makes a prefab (outside the scene, no messages) under a path.
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static GameObject RegisterPrefab(string path, params Type[] components)
        {
            var prefab = new GameObject(path.Substring(path.LastIndexOf('/') + 1), true);
            foreach (var type in components)
                prefab.AddComponent(type);
            assets[path] = prefab;
            return prefab;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            return assets.TryGetValue(path, out var asset) && systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }
    }

    public class PropertyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    public sealed class AddComponentMenu : Attribute
    {
        /// <summary>
        /// The menu name is discarded here; Unity uses it to place the component in the Add
        /// Component menu.
        /// </summary>
        public AddComponentMenu(string menuName)
        {
        }
    }

    public class HeaderAttribute : PropertyAttribute
    {
        public readonly string header;

        public HeaderAttribute(string header)
        {
            this.header = header;
        }
    }

    public class TooltipAttribute : PropertyAttribute
    {
        /// <summary>
        /// The tooltip text is discarded here, while Unity keeps it in the attribute's tooltip
        /// field for the inspector.
        /// </summary>
        public TooltipAttribute(string tooltip)
        {
        }
    }

    public class SpaceAttribute : PropertyAttribute
    {
    }
}
