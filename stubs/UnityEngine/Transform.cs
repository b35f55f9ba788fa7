// Stand-in for the Unity engine, written for this project: holds only what the GameAnvil Unity code calls.
using System.Collections.Generic;

namespace UnityEngine
{
    // Local values are stored; world values come from the parent chain.
    public sealed class Transform : Component
    {
        Vector3 localPositionValue;
        Quaternion localRotationValue = Quaternion.identity;
        Vector3 localScaleValue = Vector3.one;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public bool hasChanged { get; set; } = true;

        public Transform parent => parentTransform;

        public Vector3 localPosition
        {
            get => localPositionValue;
            set { localPositionValue = value; Changed(); }
        }

        public Quaternion localRotation
        {
            get => localRotationValue;
            set { localRotationValue = value; Changed(); }
        }

        public Vector3 localScale
        {
            get => localScaleValue;
            set { localScaleValue = value; Changed(); }
        }

        /// <summary>
        /// Internal here, while Unity's Transform.lossyScale is public.
        /// </summary>
        internal Vector3 lossyScale => parentTransform == null ? localScaleValue : Vector3.Scale(parentTransform.lossyScale, localScaleValue);

        public Vector3 position
        {
            get => parentTransform == null ? localPositionValue : parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, localPositionValue) + parentTransform.position;
            set => localPosition = parentTransform == null ? value : Vector3.Scale(Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position), Inverse(parentTransform.lossyScale));
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotationValue : parentTransform.rotation * localRotationValue;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        /// <summary>
        /// Read-only in this stub, while Unity's Transform.eulerAngles can also be set.
        /// </summary>
        public Vector3 eulerAngles => rotation.eulerAngles;

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            var worldPosition = position;
            var worldRotation = rotation;
            var worldScale = lossyScale;
            parentTransform?.children.Remove(this);
            parentTransform = parent;
            parent?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                localScale = parent == null ? worldScale : Vector3.Scale(worldScale, Inverse(parent.lossyScale));
            }
            Changed();
        }

        static Vector3 Inverse(Vector3 scale)
        {
            return new Vector3(1f / scale.x, 1f / scale.y, 1f / scale.z);
        }

        // A move of this transform moves its children too.
        void Changed()
        {
            hasChanged = true;
            foreach (var child in children)
                child.Changed();
        }
    }
}
