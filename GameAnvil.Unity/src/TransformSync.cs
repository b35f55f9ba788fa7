/*
 * Sends this object's transform when it changes and applies transforms received from the network,
 * unless the object also has a Rigidbody2DSync or RigidbodySync, which then own the transform.
 * Update polls Unity's hasChanged flag, builds a Protocol.Transform from the selected parts and
 * merges it into SyncStorage's outgoing queue for this sync id. ISync.OnSynchronize writes
 * incoming values back and clears hasChanged, so the applied update is not queued again on the
 * next Update. The position, rotation, scale and useLocal options shape both directions.
 */
using UnityEngine;
using Protocol = Com.Privilix.Gameanvil.Protocol;

namespace GameAnvil {
    [RequireComponent(typeof(Sync))]
    [AddComponentMenu("GameAnvil/GameAnvil Sync/TransformSync")]
    public class TransformSync : MonoBehaviourSync, ISync {
        [SerializeField]
        [Tooltip("Transform의 Position을 동기화할지 여부를 선택하는 옵션")]
        private bool synchronizePosition = true;
        [SerializeField]
        [Tooltip("Transform의 Rotation을 동기화할지 여부를 선택하는 옵션")]
        private bool synchronizeRotation = true;
        [SerializeField]
        [Tooltip("Transform의 Scale을 동기화할지 여부를 선택하는 옵션")]
        private bool synchronizeScale = true;
        [SerializeField]
        [Tooltip("LocalPosition과 LocalRotation 사용 여부를 결정하는 옵션")]
        private bool useLocal;

        /// <summary>
        /// Decided once in Start; a rigidbody sync component added later is not detected.
        /// </summary>
        private bool useRigidbody = false;
        private bool useSynchronizeLog;

        // Start is called before the first frame update
        void Start() {
            // Clears the flag so the spawn placement is not sent as a change on the first Update.
            transform.hasChanged = false;
            // SyncController.Instance must exist when Start runs.
            useSynchronizeLog = SyncController.Instance.useSynchronizeLog;
            useRigidbody = GetComponent<Rigidbody2DSync>() != null || GetComponent<RigidbodySync>() != null;
        }

        // Update is called once per frame
        void Update()
        {
            // Unity sets hasChanged on any change to this transform. It is reset below, so the
            // next send needs a new change.
            if (!useRigidbody && transform.hasChanged) {
                Protocol.Transform updatedTransformData = getUpdatedTransformData();

                // If sendSyncs already holds an entry for this id, this edits that entry in place;
                // otherwise it writes into a throwaway Sync from getSyncData. The following call
                // then either inserts a new entry or replaces the existing entry's TransformSync
                // with the same transform.
                accumulateSyncData(updatedTransformData);
                // Stores the transform twice. The accumulated entry in sendSyncs is then merged
                // with a Sync that holds only this transform.
                addSyncDataToSendMap(sync.SyncId, getSendSyncData(updatedTransformData));

                transform.hasChanged = false;
            }
        }

        /// <summary>
        /// Clearing hasChanged at the end keeps the applied values from being queued back by Update
        /// as a local change.
        /// </summary>
        void ISync.OnSynchronize(Protocol.Sync syncData) {
            // If a rigidbody sync component exists, data sync should not be done here because the transform is controlled by it.
            if (useRigidbody || syncData.TransformSync == null) return;

            Protocol.Transform transformData = syncData.TransformSync.Transform;

            // Position and rotation are applied as local values when useLocal makes the sender send
            // local values, and as world values otherwise.
            if (synchronizePosition && useLocal) transform.localPosition = getPosition(transformData);
            else if (synchronizePosition) transform.position = getPosition(transformData);
            if (synchronizeRotation && useLocal) transform.localRotation = getQuaternion(transformData);
            else if (synchronizeRotation) transform.rotation = getQuaternion(transformData);
            // Scale is always written as localScale, whatever useLocal is set to.
            if (synchronizeScale) transform.localScale = getScale(transformData);
            if (useSynchronizeLog) Debug.Log("TransformSync::onSynchronize() - SyncId: " + sync.SyncId + ", SyncData: " + syncData);
            
            // Don't change the TransformChanged flag
            transform.hasChanged = false;
        }

        /// <summary>
        /// Works on whatever getSyncData returns: the queued entry itself, or a new Sync that is
        /// not stored.
        /// </summary>
        internal void accumulateSyncData(Protocol.Transform transformData) {
            setSyncData(SyncStorage.getSyncData(sync.SyncId), transformData);
        }
        
        internal Protocol.Sync getSendSyncData(Protocol.Transform transformData) {
            return setSyncData(new Protocol.Sync(), transformData);
        }
        
        internal Protocol.Sync setSyncData(Protocol.Sync syncData, Protocol.Transform transformData) {
            // The wrapper is created only when missing, then its Transform is replaced, so other
            // fields of an existing wrapper stay.
            if(syncData.TransformSync == null) syncData.TransformSync = new Protocol.TransformSync();
            syncData.TransformSync.Transform = transformData;

            return syncData;
        }
        
        internal void addSyncDataToSendMap(long syncId, Protocol.Sync syncData) {
            SyncStorage.addSyncData(syncId, syncData);
        }

        /// <summary>
        /// Parts whose option is off are left at the protobuf default of zero in the message.
        /// </summary>
        internal Protocol.Transform getUpdatedTransformData() {
            var transformData = new Protocol.Transform();
            
            if (synchronizePosition) {
                // useLocal picks local or world space, matching how OnSynchronize applies the
                // values.
                var position = useLocal == false ? transform.position : transform.localPosition;
                transformData.PositionX = position.x;
                transformData.PositionY = position.y;
                transformData.PositionZ = position.z;
            }
            
            if (synchronizeRotation) {
                var rotation = useLocal == false ? transform.rotation : transform.localRotation;
                transformData.QuaternionX = rotation.x;
                transformData.QuaternionY = rotation.y;
                transformData.QuaternionZ = rotation.z;
                transformData.QuaternionW = rotation.w;
            }
            
            if (synchronizeScale) {
                var localScale = transform.localScale;
                transformData.ScaleX = localScale.x;
                transformData.ScaleY = localScale.y;
                transformData.ScaleZ = localScale.z;
            }
            
            return transformData;
        }

        /// <summary>
        /// Reads the message values only; the synchronize options are checked by the callers.
        /// </summary>
        internal Vector3 getPosition(Protocol.Transform transformData) {
            return new Vector3(transformData.PositionX, transformData.PositionY, transformData.PositionZ);
        }

        internal Quaternion getQuaternion(Protocol.Transform transformData) {
            return new Quaternion(transformData.QuaternionX, transformData.QuaternionY, transformData.QuaternionZ, transformData.QuaternionW);
        }

        internal Vector3 getScale(Protocol.Transform transformData) {
            return new Vector3(transformData.ScaleX, transformData.ScaleY, transformData.ScaleZ);
        }
    }
}
