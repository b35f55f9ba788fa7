/*
 * Each copy acts by its CreatedOption: the LOCAL one only sends from Update, every other one only
 * receives. OnSynchronize, reached through Sync, rebuilds the target pose and gap sizes, and
 * FixedUpdate reads those fields each physics step, so only arrivals change the gap.
 */
using UnityEngine;
using Protocol = Com.Privilix.Gameanvil.Protocol;

namespace GameAnvil {
    /// <summary>
    /// Carries a Rigidbody in place of TransformSync: the LOCAL object sends its position, rotation
    /// and velocities at SyncController.SynchronizationRate, and copies move toward what they
    /// receive, projected by the time the data spent in transit.
    /// </summary>
    [RequireComponent(typeof(Sync))]
    [RequireComponent(typeof(Rigidbody))]
    [AddComponentMenu("GameAnvil/GameAnvil Sync/RigidbodySync")]
    public class RigidbodySync : MonoBehaviourSync, ISync {
        [SerializeField]
        [Tooltip("수신한 위치와 차이가 클 때 순간이동할지 여부를 선택하는 옵션")]
        private bool teleportEnabled = false;
        [SerializeField]
        [HideInInspector]
        [Tooltip("이 거리보다 차이가 크면 순간이동")]
        private float teleportIfDistanceGreaterThan = 3.0f;
        [SerializeField]
        [HideInInspector]
        [Tooltip("이 각도보다 차이가 크면 순간이동")]
        private float teleportIfAngleGreaterThan = 90.0f;

        private Rigidbody body;
        private Vector3 networkPosition;
        private Quaternion networkRotation;
        /// <summary>
        /// Gap sizes in world units and degrees from the last arrival; fixed between arrivals, they
        /// give a constant closing speed that does not slow near the target.
        /// </summary>
        private float distance;
        private float angle;
        private float elapsedSinceSend;

        void Awake() {
            body = GetComponent<Rigidbody>();
            networkPosition = body.position;
            networkRotation = body.rotation;
        }

        void Update() {
            if (sync.CreatedOption != CreatedOption.LOCAL) return;

            elapsedSinceSend += Time.deltaTime;
            // At a rate of 20 per second a snapshot goes out at most once every 0.05 s, however
            // fast frames run.
            if (elapsedSinceSend < 1f / SyncController.Instance.SynchronizationRate) return;
            elapsedSinceSend = 0f;

            SyncStorage.addSyncData(sync.SyncId, new Protocol.Sync {
                TransformSync = new Protocol.TransformSync { Transform = GenerateProtocol.GenerateTransform(transform) },
                RigidBodySync = new Protocol.RigidBodySync {
                    Rigidbody = new Protocol.RigidBody {
                        VelocityX = body.velocity.x, VelocityY = body.velocity.y, VelocityZ = body.velocity.z,
                        AngularVelocityX = body.angularVelocity.x, AngularVelocityY = body.angularVelocity.y, AngularVelocityZ = body.angularVelocity.z
                    },
                    SendSyncTime = SyncTimer.getSyncTime()
                }
            });
        }

        void FixedUpdate() {
            if (sync.CreatedOption == CreatedOption.LOCAL) return;

            // The target moves on with the received velocity; the gap found at the last update is
            // closed within one send interval.
            networkPosition += body.velocity * Time.fixedDeltaTime;
            // At a 0.02 s fixed step and a rate of 20, share is 0.4: a 1.5-unit gap moves 0.6 per
            // step and is covered in 2.5 steps, the 0.05 s between sends.
            float share = Time.fixedDeltaTime * SyncController.Instance.SynchronizationRate;
            body.position = Vector3.MoveTowards(body.position, networkPosition, distance * share);
            // RotateTowards takes its limit in degrees, and angle comes from Quaternion.Angle on
            // the same 0 to 180 scale, so the turn stops at networkRotation without overshooting.
            body.rotation = Quaternion.RotateTowards(body.rotation, networkRotation, angle * share);
        }

        void ISync.OnSynchronize(Protocol.Sync syncData) {
            if (syncData.RigidBodySync == null) return;

            Protocol.RigidBody rigidbodyData = syncData.RigidBodySync.Rigidbody;
            body.velocity = new Vector3(rigidbodyData.VelocityX, rigidbodyData.VelocityY, rigidbodyData.VelocityZ);
            body.angularVelocity = new Vector3(rigidbodyData.AngularVelocityX, rigidbodyData.AngularVelocityY, rigidbodyData.AngularVelocityZ);

            Protocol.Transform transformData = syncData.TransformSync.Transform;
            // The sender's timestamp subtracted from the local sync time; Abs keeps a negative
            // difference from projecting the position backwards.
            float lag = Mathf.Abs((float)(SyncTimer.getSyncTime() - syncData.RigidBodySync.SendSyncTime));
            // With velocity (2, 0, 0) and a lag of 0.1, a received X of 5 becomes a target X of
            // 5.2.
            networkPosition = new Vector3(transformData.PositionX, transformData.PositionY, transformData.PositionZ) + body.velocity * lag;
            networkRotation = new Quaternion(transformData.QuaternionX, transformData.QuaternionY, transformData.QuaternionZ, transformData.QuaternionW);

            distance = Vector3.Distance(body.position, networkPosition);
            angle = Quaternion.Angle(body.rotation, networkRotation);

            // Thresholds apply only when enabled; otherwise any gap, however large, is glided
            // through rather than snapped.
            if (teleportEnabled) {
                if (distance > teleportIfDistanceGreaterThan) body.position = networkPosition;
                if (angle > teleportIfAngleGreaterThan) body.rotation = networkRotation;
            }
        }
    }
}
