// Stand-in for the Unity engine, written for this project: holds only what the GameAnvil Unity code calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType
    {
        Float = 1,
        Int = 3,
        Bool = 4,
        Trigger = 9
    }

    [Serializable]
    public class AnimatorControllerParameter
    {
        public string name { get; set; }
        public AnimatorControllerParameterType type { get; set; }
    }

    // Parameters are declared by the host (in the engine they come from the controller asset); no state machine
    // consumes triggers, so a set trigger stays set.
    public class Animator : Component
    {
        [SerializeField] List<AnimatorControllerParameter> parameters = new List<AnimatorControllerParameter>();
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void AddParameter(string name, AnimatorControllerParameterType type)
        {
            parameters.Add(new AnimatorControllerParameter { name = name, type = type });
        }

        public int parameterCount => parameters.Count;

        public AnimatorControllerParameter GetParameter(int index) => parameters[index];

        public float GetFloat(string name) => (float)Get(name, 0f, AnimatorControllerParameterType.Float);
        public int GetInteger(string name) => (int)Get(name, 0, AnimatorControllerParameterType.Int);
        public bool GetBool(string name) => (bool)Get(name, false, AnimatorControllerParameterType.Bool, AnimatorControllerParameterType.Trigger);

        public void SetFloat(string name, float value) => Set(name, value, AnimatorControllerParameterType.Float);
        public void SetInteger(string name, int value) => Set(name, value, AnimatorControllerParameterType.Int);
        public void SetBool(string name, bool value) => Set(name, value, AnimatorControllerParameterType.Bool, AnimatorControllerParameterType.Trigger);
        public void SetTrigger(string name) => Set(name, true, AnimatorControllerParameterType.Trigger);

        object Get(string name, object unset, params AnimatorControllerParameterType[] types)
        {
            // A parameter that was never set reads as zero or false; there are no controller
            // defaults like the defaultFloat, defaultInt and defaultBool that Unity's
            // AnimatorControllerParameter carries.
            return Declared(name, types) && values.TryGetValue(name, out var value) ? value : unset;
        }

        void Set(string name, object value, params AnimatorControllerParameterType[] types)
        {
            if (Declared(name, types))
                values[name] = value;
        }

        bool Declared(string name, AnimatorControllerParameterType[] types)
        {
            if (parameters.Exists(p => p.name == name && Array.IndexOf(types, p.type) >= 0))
                return true;
            Debug.LogWarning("Animator: Parameter '" + name + "' does not exist.");
            return false;
        }
    }

    // Bodies move by their velocities each fixed step; there is no gravity and no collision.
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }

        public Vector3 position
        {
            get => transform.position;
            set => transform.position = value;
        }

        public Quaternion rotation
        {
            get => transform.rotation;
            set => transform.rotation = value;
        }

        internal void Simulate(float deltaTime)
        {
            if (velocity.magnitude > 0f)
                position = position + velocity * deltaTime;
            float radians = angularVelocity.magnitude;
            if (radians > 0f)
                rotation = Quaternion.AngleAxis(radians * deltaTime * Mathf.Rad2Deg, angularVelocity) * rotation;
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        public float rotation
        {
            get => transform.eulerAngles.z;
            set => transform.rotation = Quaternion.Euler(0f, 0f, value);
        }

        internal void Simulate(float deltaTime)
        {
            if (velocity.magnitude > 0f)
                position = position + velocity * deltaTime;
            if (angularVelocity != 0f)
                rotation = rotation + angularVelocity * deltaTime;
        }
    }
}
