// Stand-in for the Unity engine, written for this project: holds only what the GameAnvil Unity code calls.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name
        {
            get => objectName;
            set => objectName = value;
        }

        public static void Destroy(Object obj)
        {
            EngineLoop.Destroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? ((Component)target).gameObject;
            // With a single scene nothing is unloaded, so only the engine's warning remains.
            if (go.transform.parent != null)
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var go in EngineLoop.objects)
            {
                if (go.dying)
                    continue;
                foreach (var c in go.components)
                {
                    if (c is T found)
                        return found;
                }
            }
            return null;
        }

        // A copy of the original's whole GameObject: serialized fields copied, references inside the copy remapped.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var created = new List<(Component from, Component to)>();
            var clone = Clone(source, null, map, created);
            clone.name = source.name + "(Clone)";
            foreach (var (from, to) in created)
            {
                foreach (var field in EngineLoop.SerializedFields(to.GetType()))
                    field.SetValue(to, CopyValue(field.GetValue(from), map));
            }
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            foreach (var (from, to) in created)
                EngineLoop.Awaken(to);
            return (T)map[original];
        }

        static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> created)
        {
            var go = new GameObject(source.name, false);
            go.layer = source.layer;
            map[source] = go;
            foreach (var c in source.components)
            {
                var copy = c is Transform ? go.transform : go.Attach(c.GetType());
                map[c] = copy;
                created.Add((c, copy));
            }
            go.transform.SetParent(parent, false);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (var child in source.transform.children)
                Clone(child.gameObject, go.transform, map, created);
            return go;
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
                return map.TryGetValue(o, out var mapped) ? mapped : o;
            // Listeners added at run time are not serialized, so the copy starts without them.
            if (value is UnityEventBase)
                return Activator.CreateInstance(value.GetType());
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list)
                    copy.Add(CopyValue(item, map));
                return copy;
            }
            // Other reference values, such as instances of serializable classes, are returned as
            // they are, so the copy shares them with the original; Unity gives the clone its own
            // copy.
            return value;
        }

        // Like the engine: a destroyed object compares equal to null.
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = x is null || x.destroyed;
            bool yNull = y is null || y.destroyed;
            return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return exists != null;
        }

        /// <summary>
        /// This is reference equality, so a destroyed object's Equals(null) is false here, while
        /// Unity's Equals treats it as null, as == does.
        /// </summary>
        public override bool Equals(object other)
        {
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class Component : Object
    {
        internal bool awoken;
        internal bool started;

        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return gameObject.GetComponents<T>();
        }

        public T GetComponentInParent<T>()
        {
            return gameObject.GetComponentInParent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineLoop.StartCoroutine(this, routine);
        }
    }
}
