// Stand-in for the Unity editor, written for this project: holds only what the GameAnvil editor code calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;

namespace UnityEditor
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class CustomEditor : Attribute
    {
        public readonly Type inspectedType;

        /// <summary>
        /// Unity's CustomEditor also has a constructor taking editorForChildClasses; this stub has
        /// only the one-type constructor, so an editor cannot ask to cover subclasses of its type.
        /// </summary>
        public CustomEditor(Type inspectedType)
        {
            this.inspectedType = inspectedType;
        }
    }

    public class Editor : Object
    {
        SerializedObject serialized;

        public Object target { get; set; }

        public SerializedObject serializedObject => serialized ??= new SerializedObject(target);

        // Opens the inspector the editor would open for the object: the [CustomEditor] for its exact type (or
        // the default one), with OnEnable called.
        public static Editor CreateEditor(Object targetObject)
        {
            var type = EditorTypes.All.FirstOrDefault(t => t.IsSubclassOf(typeof(Editor)) && !t.IsAbstract
                && t.GetCustomAttributes<CustomEditor>(false).Any(a => a.inspectedType == targetObject.GetType())) ?? typeof(Editor);
            var editor = (Editor)Activator.CreateInstance(type);
            editor.target = targetObject;
            EngineLoop.Send(editor, "OnEnable");
            return editor;
        }

        public virtual void OnInspectorGUI()
        {
            DrawDefaultInspector();
        }

        // One "Label: value" line per serialized field not hidden, headers in brackets.
        public bool DrawDefaultInspector()
        {
            serializedObject.Update();
            foreach (var field in EngineLoop.SerializedFields(target.GetType()))
            {
                if (field.IsDefined(typeof(HideInInspector)))
                    continue;
                var header = field.GetCustomAttribute<HeaderAttribute>();
                if (header != null)
                    GUI.Draw("[" + header.header + "]");
                GUI.Draw(Nicify(field.Name) + ": " + Show(serializedObject.values[field.Name]));
            }
            return serializedObject.ApplyModifiedProperties();
        }

        static string Nicify(string name)
        {
            name = name.StartsWith("m_") ? name.Substring(2) : name.TrimStart('_');
            var label = new StringBuilder();
            for (int i = 0; i < name.Length; i++)
            {
                if (i > 0 && char.IsUpper(name[i]) && !char.IsUpper(name[i - 1]))
                    label.Append(' ');
                label.Append(i == 0 ? char.ToUpperInvariant(name[i]) : name[i]);
            }
            return label.ToString();
        }

        static string Show(object value)
        {
            if (value is Object o)
                return o == null ? "None" : o.name;
            if (value is UnityEventBase)
                return "List is Empty";
            if (value is IList list)
                return list.Count == 0 ? "List is Empty" : string.Join(", ", list.Cast<object>().Select(e => e is Component c ? c.name + " (" + c.GetType().Name + ")" : Show(e)));
            return value == null ? "None" : Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }

    public class SerializedObject
    {
        readonly Object target;
        internal readonly Dictionary<string, object> values = new Dictionary<string, object>();
        readonly HashSet<string> modified = new HashSet<string>();

        public SerializedObject(Object obj)
        {
            target = obj;
            Update();
        }

        public SerializedProperty FindProperty(string propertyPath)
        {
            // Only top-level serialized field names are found here; a dotted path to a nested
            // field gives null, where Unity resolves it.
            return values.ContainsKey(propertyPath) ? new SerializedProperty(this, propertyPath) : null;
        }

        // Reads the target's serialized fields again; edits not applied are dropped.
        public void Update()
        {
            values.Clear();
            modified.Clear();
            foreach (var field in EngineLoop.SerializedFields(target.GetType()))
                values.TryAdd(field.Name, field.GetValue(target));
        }

        public bool ApplyModifiedProperties()
        {
            if (modified.Count == 0)
                return false;
            foreach (var field in EngineLoop.SerializedFields(target.GetType()))
            {
                if (modified.Contains(field.Name))
                    field.SetValue(target, values[field.Name]);
            }
            modified.Clear();
            return true;
        }

        internal void Set(string name, object value)
        {
            values[name] = value;
            modified.Add(name);
        }
    }

    public class SerializedProperty
    {
        readonly SerializedObject owner;
        readonly string name;

        internal SerializedProperty(SerializedObject owner, string name)
        {
            this.owner = owner;
            this.name = name;
        }

        public bool boolValue
        {
            get => (bool)owner.values[name];
            set => owner.Set(name, value);
        }

        public float floatValue
        {
            get => (float)owner.values[name];
            set => owner.Set(name, value);
        }
    }

    // The editor loads every assembly built against it; here those are the ones beside the program.
    static class EditorTypes
    {
        internal static readonly Type[] All = Load();

        static Type[] Load()
        {
            foreach (var file in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
            {
                if (ReferencesEditor(file))
                    Assembly.Load(AssemblyName.GetAssemblyName(file));
            }
            return AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !a.IsDynamic && a.GetReferencedAssemblies().Any(r => r.Name == "UnityEditor"))
                .SelectMany(a => a.GetTypes()).ToArray();
        }

        static bool ReferencesEditor(string file)
        {
            try
            {
                using (var pe = new PEReader(File.OpenRead(file)))
                {
                    if (!pe.HasMetadata)
                        return false;
                    var metadata = pe.GetMetadataReader();
                    return metadata.AssemblyReferences.Any(h => metadata.GetString(metadata.GetAssemblyReference(h).Name) == "UnityEditor");
                }
            }
            catch (BadImageFormatException)
            {
                return false;
            }
        }
    }
}
