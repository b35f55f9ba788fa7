/*
 * Converts Unity data into protocol messages: a full transform snapshot, and an otherwise empty
 * Sync that names its prefab.
 */
using Com.Privilix.Gameanvil.Protocol;
using UnityEngine;

namespace GameAnvil {
    internal static class GenerateProtocol {
        internal static Com.Privilix.Gameanvil.Protocol.Transform
            GenerateTransform(UnityEngine.Transform transform) {
            var result = new Com.Privilix.Gameanvil.Protocol.Transform();

            // World-space position, not localPosition.
            result.PositionX = transform.position.x;
            result.PositionY = transform.position.y;
            result.PositionZ = transform.position.z;

            // The world rotation is copied as its four raw quaternion components, not as Euler
            // angles.
            result.QuaternionX = transform.rotation.x;
            result.QuaternionY = transform.rotation.y;
            result.QuaternionZ = transform.rotation.z;
            result.QuaternionW = transform.rotation.w;

            // Scale is local, unlike position and rotation, so a parent's scale is not included.
            result.ScaleX = transform.localScale.x;
            result.ScaleY = transform.localScale.y;
            result.ScaleZ = transform.localScale.z;

            return result;
        }

        internal static Com.Privilix.Gameanvil.Protocol.Sync GenerateDefaultSync(string prefabName) {
            return new Com.Privilix.Gameanvil.Protocol.Sync {PrefabName = prefabName};
        }
    }
}
