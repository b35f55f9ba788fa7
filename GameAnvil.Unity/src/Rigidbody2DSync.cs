/*
 * Works on both sides of a synchronized 2D body: the LOCAL instance queues a snapshot each send
 * interval, while on other clients OnSynchronize stores the received velocities, a lag-projected
 * target pose and the gap to it, and FixedUpdate spends that gap over the following physics steps.
 */
using UnityEngine;
using Protocol = Com.Privilix.Gameanvil.Protocol;

namespace GameAnvil {
    /// <summary>
    /// The 2D form of RigidbodySync: position in X and Y, rotation about the Z axis in degrees.
    /// </summary>
    [RequireComponent(typeof(Sync))]
    [RequireComponent(typeof(Rigidbody2D))]
    [AddComponentMenu("GameAnvil/GameAnvil Sync/Rigidbody2DSync")]
    public class Rigidbody2DSync : MonoBehaviourSync, ISync {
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

        private Rigidbody2D body;
        private Vector2 networkPosition;
        private float networkRotation;
        /// <summary>
        /// Gap to the target measured when data arrives and held until the next arrival, so each
        /// physics step closes the same slice; both stay zero before the first data, leaving the
        /// body uncorrected.
        /// </summary>
        private float distance;
        private float angle;
        private float elapsedSinceSend;

        void Awake() {
            body = GetComponent<Rigidbody2D>();
            networkPosition = body.position;
            networkRotation = body.rotation;
        }

        void Update() {
            if (sync.CreatedOption != CreatedOption.LOCAL) return;

            elapsedSinceSend += Time.deltaTime;
            // The interval is the reciprocal of the rate, 0.1 s at a rate of 10; the counter
            // restarts at zero on each send.
            if (elapsedSinceSend < 1f / SyncController.Instance.SynchronizationRate) return;
            elapsedSinceSend = 0f;

            SyncStorage.addSyncData(sync.SyncId, new Protocol.Sync {
                TransformSync = new Protocol.TransformSync { Transform = GenerateProtocol.GenerateTransform(transform) },
                RigidBody2DSync = new Protocol.RigidBody2DSync {
                    Rigidbody2D = new Protocol.RigidBody2D {
                        VelocityX = body.velocity.x, VelocityY = body.velocity.y, AngularVelocity = body.angularVelocity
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
            // Fraction of the stored gap moved per physics step: at a 0.02 s fixed step and a rate
            // of 10, share is 0.2, so a 2-unit gap is walked at 0.4 per step and covered in five
            // steps.
            float share = Time.fixedDeltaTime * SyncController.Instance.SynchronizationRate;
            body.position = Vector2.MoveTowards(body.position, networkPosition, distance * share);
            // Plain float MoveTowards would go the long way across the 0/360 seam; adding the
            // signed DeltaAngle picks the nearest equivalent, so from 350 toward 10 the target is
            // 370, a 20-degree turn.
            body.rotation = Mathf.MoveTowards(body.rotation, body.rotation + Mathf.DeltaAngle(body.rotation, networkRotation), angle * share);
        }

        void ISync.OnSynchronize(Protocol.Sync syncData) {
            if (syncData.RigidBody2DSync == null) return;

            Protocol.RigidBody2D rigidbodyData = syncData.RigidBody2DSync.Rigidbody2D;
            body.velocity = new Vector2(rigidbodyData.VelocityX, rigidbodyData.VelocityY);
            body.angularVelocity = rigidbodyData.AngularVelocity;

            Protocol.Transform transformData = syncData.TransformSync.Transform;
            // Time the data spent in transit, taken as a magnitude so the projection never runs
            // backwards.
            float lag = Mathf.Abs((float)(SyncTimer.getSyncTime() - syncData.RigidBody2DSync.SendSyncTime));
            networkPosition = new Vector2(transformData.PositionX, transformData.PositionY) + body.velocity * lag;
            // Only Z and W are read; for a rotation about Z alone, eulerAngles.z gives degrees
            // from 0 to 360.
            networkRotation = new Quaternion(0f, 0f, transformData.QuaternionZ, transformData.QuaternionW).eulerAngles.z;

            distance = Vector2.Distance(body.position, networkPosition);
            angle = Mathf.Abs(Mathf.DeltaAngle(body.rotation, networkRotation));

            if (teleportEnabled) {
                if (distance > teleportIfDistanceGreaterThan) body.position = networkPosition;
                if (angle > teleportIfAngleGreaterThan) body.rotation = networkRotation;
            }
        }
    }
}
