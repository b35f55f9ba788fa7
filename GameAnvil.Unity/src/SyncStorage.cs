/*
 * Holds the process-wide synchronization state: live Sync components by sync id, outgoing data
 * waiting to be sent, this client's sync key and the initial snapshot. Components merge changes
 * into sendSyncs through addSyncData or edit entries returned by getSyncData. Flush packs
 * everything queued into one SyncMap, sends it and empties the queue. initializeInitSync must run
 * before local sync ids are built, because it sets the key they use. Removing a live object drops
 * its queued data and, when the id carries this client's key, returns its object id to
 * SyncIdentity for reuse.
 */
using System;
using System.Collections.Generic;
using Com.Privilix.Gameanvil.Protocol;
using UnityEngine;
using Object = UnityEngine.Object;
using Sync = GameAnvil.Sync;

namespace GameAnvil {
    // SyncStorage.cs: Only use in Synchronize package
    internal static class SyncStorage {
        /// <summary>
        /// Live components by sync id; filled by AddSyncGameObjectData and checked by
        /// SyncInstantiate.checkInstantiatable.
        /// </summary>
        internal static Dictionary<long, Sync> syncGOs = new Dictionary<long, Sync>();
        /// <summary>
        /// Outgoing changes by sync id, holding at most one merged entry per id until Flush.
        /// </summary>
        internal static Dictionary<long, Com.Privilix.Gameanvil.Protocol.Sync> sendSyncs = new Dictionary<long, Com.Privilix.Gameanvil.Protocol.Sync>();
        internal static Dictionary<long, CreateSync> sendCreateSyncs = new Dictionary<long, CreateSync>();
        /// <summary>
        /// Starts at -1, which CheckMySyncKeyValid rejects; only keys greater than zero pass.
        /// </summary>
        internal static int MySyncKey { get; private set; } = -1;
        internal static InitSync initSync;

        internal static void initializeInitSync(InitSync initSync) {
            // The key is assigned before validation, so on failure MySyncKey keeps the rejected
            // value and initSync is left unchanged.
            MySyncKey = initSync.SyncKey;
            if (!CheckMySyncKeyValid()) throw new Exception("SyncStorage::initializeInitSync() - Failed to initialize mySyncKey because the value is not valid.");

            SyncStorage.initSync = initSync;
        }

        internal static void initializeCreateSync(CreateSync createSync) {
            // Wraps the create message's prefab name and transform in a Sync so it merges like any
            // other update.
            addSyncData(createSync.SyncId, new Com.Privilix.Gameanvil.Protocol.Sync {
                PrefabName = createSync.PrefabName,
                TransformSync = new Com.Privilix.Gameanvil.Protocol.TransformSync
                {
                    Transform = createSync.Transform
                }
            });
        }

        internal static void Flush(GameAnvilUserController userController) {
            // Nothing is sent when the queue is empty.
            if (sendSyncs.Count == 0) return;

            var syncMap = new SyncMap {SyncKey = MySyncKey};
            
            foreach (KeyValuePair<long, Com.Privilix.Gameanvil.Protocol.Sync> each in sendSyncs) {
                syncMap.Syncs.Add(each.Key, each.Value);
                if (SyncController.Instance.useSynchronizeLog) Debug.Log("SyncController::sendSyncMap() - Send syncData to server. SyncId: " + each.Key + ", SyncData: " + each.Value);
            }
            // The queue is cleared only after SendUser returns, so an exception while sending
            // leaves the data queued.
            userController.SendUser(syncMap);
            sendSyncs.Clear();
        }

        /// <summary>
        /// The first entry for an id is stored as given. Later calls replace each sub-message that
        /// is non-null in the new data and keep the rest. For example, a queued entry holding
        /// TransformSync and AnimatorSync, merged with one holding only TransformSync, ends with
        /// the new transform and the old animator. Fields such as PrefabName come only from the
        /// first entry.
        /// </summary>
        internal static void addSyncData(long syncId, Com.Privilix.Gameanvil.Protocol.Sync syncData) {
            if (!sendSyncs.ContainsKey(syncId)) {
                // add new sync data to storage
                sendSyncs[syncId] = syncData;
            }
            else {
                // copy existing sync data fields to new sync data and replace
                if (syncData.RigidBody2DSync != null) sendSyncs[syncId].RigidBody2DSync = syncData.RigidBody2DSync;
                if (syncData.TransformSync != null) sendSyncs[syncId].TransformSync = syncData.TransformSync;
                if (syncData.AnimatorSync != null) sendSyncs[syncId].AnimatorSync = syncData.AnimatorSync;
                if (syncData.RigidBodySync != null) sendSyncs[syncId].RigidBodySync = syncData.RigidBodySync;
            }
        }

        internal static void AddSyncGameObjectData(long syncId, Sync sync) {
            syncGOs[syncId] = sync;
        }

        /*
         * GetSync
         */
        private static void accumulateSyncMapData(SyncMap syncMap) {
            // Each incoming entry goes through addSyncData, with the same replace rules.
            foreach (KeyValuePair<long, Com.Privilix.Gameanvil.Protocol.Sync> each in syncMap.Syncs) addSyncData(each.Key, each.Value);
        }

        internal static Com.Privilix.Gameanvil.Protocol.Sync getSyncData(long syncId) {
            Com.Privilix.Gameanvil.Protocol.Sync syncData;

            // A queued entry is returned itself, so editing it changes what Flush sends. Otherwise
            // a new empty Sync is returned and not stored.
            if (sendSyncs.TryGetValue(syncId, out syncData)) return syncData;
            else return new Com.Privilix.Gameanvil.Protocol.Sync();
        }

        internal static Sync getSyncGameObjectById(long syncId) {
            // Returns null when no component is registered for the id.
            syncGOs.TryGetValue(syncId, out var storedSync);
            return storedSync;
        }

        /*
         * RemoveSyncData
         */
        internal static void removeSyncGameObjectData(long syncId) {
            try {
                // Returns before touching any map when the controller is gone, so the id stays
                // registered.
                if (SyncController.Instance == null) {
                    Debug.LogWarning("SyncStorage::removeSyncGameObjectData() - Failed to remove sync gameObject data because SyncController is null.");
                    return;
                }

                // The object id is recycled only when the id had an object and belongs to this
                // client's key, whether or not a flush already sent its queued data. Ids from
                // other clients are never queued for reuse.
                if (syncGOs.Remove(syncId)) {
                    // Queued data for the removed object is dropped so it is not sent.
                    sendSyncs.Remove(syncId);
                    int objectId = SyncIdentity.getObjectIdFromSyncId(syncId);
                    long syncKey = SyncIdentity.getSyncKeyFromSyncId(syncId);
                    // An object id of -1 is never enqueued.
                    if (objectId != -1 && MySyncKey == syncKey)
                        SyncIdentity.recycledObjectId.Enqueue(objectId);
                }
            }
            catch (Exception e) {
                // Any failure is rethrown as a new Exception carrying the original only as text.
                throw new Exception("SyncDestroy::RemoveSyncGameObjectData() - Failed to remove sync gameObject data. " + e);
            }
        }

        /*
         * ClearSyncData
         */
        internal static void clearSyncStorage() {
            // Only the object and send maps are emptied; MySyncKey, initSync and sendCreateSyncs
            // keep their values.
            syncGOs.Clear();
            sendSyncs.Clear();

            // Check if not null: There is a case where the SyncController is destroyed early
            if (SyncController.Instance != null && SyncController.Instance.useSynchronizeLog) Debug.Log("SyncStorage::clearSyncStorage() - SyncStorage data cleared. SyncGo Length: " + syncGOs.Count + ", Syncs Length: " + sendSyncs.Count);
        }

        internal static bool CheckMySyncKeyValid() {
            return MySyncKey > 0;
        }
    }
}
