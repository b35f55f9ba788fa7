// Stand-in for the Unity engine, written for this project: holds only what the GameAnvil Unity code calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool isAsset;
        internal bool dying;

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (var type in components)
                AddComponent(type);
        }

        // An asset (a registered prefab) is outside the scene: it gets no messages.
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            transform = (Transform)Attach(typeof(Transform));
            if (!asset)
                EngineLoop.objects.Add(this);
        }

        public Transform transform { get; }

        public int layer { get; set; }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Asking for Transform attaches a second one here; Unity refuses that, since a GameObject
        /// holds exactly one Transform.
        /// </summary>
        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (Find(require.m_Type0) == null)
                    AddComponent(require.m_Type0);
            }
            var component = Attach(componentType);
            EngineLoop.Awaken(component);
            return component;
        }

        internal Component Attach(Type componentType)
        {
            var component = (Component)Activator.CreateInstance(componentType);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        Component Find(Type type)
        {
            return components.Find(type.IsInstanceOfType);
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
            {
                if (c is T found)
                    return found;
            }
            return default;
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (var c in components)
            {
                if (c is T t)
                    found.Add(t);
            }
            return found.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var found = t.gameObject.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default;
        }
    }
}
