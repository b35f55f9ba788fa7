/*
 * Creates synchronized GameObjects from prefabs in Resources, either for this client or for
 * objects the server reports. Both paths go through DoInstantiate and ObjectInstantiate. Those
 * refuse to spawn unless the client is connected and in a room, load the prefab through a
 * name-keyed cache, and require a Sync component on it. Local creation stamps a fresh object id,
 * while remote creation stamps the server's sync id and the REMOTE option. SendInstantiate
 * announces a local object using this client's sync key. InstantiateInitialObjects consumes the
 * snapshot in SyncStorage.initSync, and InstantiateCreateSyncObject handles a single CreateSync
 * message after queuing its data in SyncStorage.
 */
using System;
using System.Collections.Generic;
using Google.Protobuf.Collections;
using UnityEngine;
using Transform = Com.Privilix.Gameanvil.Protocol.Transform;

namespace GameAnvil {
    internal static class SyncInstantiate {
        /// <summary>
        /// Fixed to true, so ObjectInstantiate requires a joined room as well as a connection.
        /// </summary>
        private static readonly bool instantiateInRoomOnly = true;
        private static readonly bool usePrefabCache = true;
        /// <summary>
        /// Maps a prefab name to the loaded prefab for the life of the process. It is never cleared
        /// here, and a failed load stores null under that name.
        /// </summary>
        private static readonly Dictionary<string, GameObject> prefabCache = new Dictionary<string, GameObject>();
        

        /// <summary>
        /// True when no live Sync is registered under this id in SyncStorage.syncGOs; used to skip
        /// ids from the initial snapshot that already have an object.
        /// </summary>
        internal static bool checkInstantiatable(long syncId) {
            return !SyncStorage.syncGOs.ContainsKey(syncId);
        }
        
        /// <summary>
        /// The local object id is taken before instantiating. Null when DoInstantiate returns null.
        /// </summary>
        internal static GameObject LocalInstantiate(string prefabName, Vector3 position, Quaternion rotation) {
            int objectId = SyncIdentity.createObjectId();
            GameObject syncGO = DoInstantiate(prefabName, position, rotation);
            if (syncGO == null) return null;

            var sync = syncGO.GetComponent<Sync>();
            // Only the object id is stamped here; no sync id is assigned on this path.
            sync.ObjectId = objectId;
            
            if(SyncController.Instance.useSynchronizeLog) Debug.Log("SyncInstantiate::LocalInstantiate() - " + syncGO.name);

            return syncGO;
        }
        
        /// <summary>
        /// Used for objects the server announces. The SyncId comes from the server, and the object
        /// is marked REMOTE so it differs from locally created ones. Null when DoInstantiate returns
        /// null.
        /// </summary>
        private static GameObject RemoteInstantiate(long syncId, string prefabName, Vector3 position, Quaternion rotation) {
            GameObject syncGO = DoInstantiate(prefabName, position, rotation);
            if (syncGO == null) return null;

            var sync = syncGO.GetComponent<Sync>();
            // The server-supplied id is stored directly instead of being derived from a local
            // object id.
            sync.SyncId = syncId;
            sync.CreatedOption = CreatedOption.REMOTE;

            if(SyncController.Instance.useSynchronizeLog) Debug.Log("SyncInstantiate::RemoteInstantiate() - " + syncGO.name);

            return syncGO;
        }
        
        private static GameObject DoInstantiate(string prefabName, Vector3 position, Quaternion rotation) {
            var syncGO = ObjectInstantiate(prefabName, position, rotation);
            if (syncGO == null) return null;
            
            var sync = syncGO.GetComponent<Sync>();
            // Gives callers a Sync component they can read after any non-null return.
            if (sync == null) sync = syncGO.AddComponent<Sync>();

            return syncGO;
        }
        
        private static GameObject ObjectInstantiate(string prefabName, Vector3 position, Quaternion rotation) {
            var manager = GameAnvilManager.Instance;
            // The ?. and == true make a missing controller count as not connected (or not in a
            // room) instead of throwing.
            var isConnected = manager.ConnectorController?.IsConnected == true;
            var isRoom = manager.UserController?.IsJoinedRoom == true;
            
            if (!isConnected || (instantiateInRoomOnly && !isRoom)) {
                Debug.LogError("SyncInstantiate::ObjectInstantiate() - Failed to Instantiate prefab: " + prefabName + ". Client should be in a room.");
                return null;
            }

            GameObject prefab;
            // With the cache on, Resources.Load runs only on the first request for a name. Later
            // requests reuse the stored entry, including a null left by a failed first load.
            if (!usePrefabCache || !prefabCache.TryGetValue(prefabName, out prefab)) {
                prefab = (GameObject)Resources.Load(prefabName, typeof(GameObject));
                // Add cannot collide here, because this branch is reached only after TryGetValue
                // missed.
                if (usePrefabCache) prefabCache.Add(prefabName, prefab);
            }
            if (prefab == null) {
                Debug.LogError("SyncInstantiate::ObjectInstantiate() - Failed to Instantiate prefab: " + prefabName +
                               ". Verify the Prefab is in a Resources folder (and not in a subfolder)");
                return null;
            }
            // Checked on the prefab, so a missing Sync fails before any instance is created.
            if (prefab.GetComponent<Sync>() == null) {
                Debug.LogError("SyncInstantiate::ObjectInstantiate() - Failed to Instantiate prefab: " + prefabName +
                               ". Prefab must have a Sync component.");
                return null;
            }

            return UnityEngine.Object.Instantiate(prefab, position, rotation);
        }

        internal static void SendInstantiate(string prefabName, UnityEngine.Transform transform, int objectId) {
            // The SyncId combines SyncStorage.MySyncKey with the given object id, so the key must
            // already be set by initializeInitSync; before that it is -1.
            var create = new Com.Privilix.Gameanvil.Protocol.CreateSync {
                SyncId = SyncIdentity.createSyncId(SyncStorage.MySyncKey, objectId),
                Transform = GenerateProtocol.GenerateTransform(transform),
                PrefabName = prefabName
            };

            // UserController is used without a null check, so this must run while a user
            // controller exists.
            GameAnvilManager.Instance.UserController.SendUser(create);

            if (SyncController.Instance.useSynchronizeLog) Debug.Log("SyncInstantiate::SendInstantiate() - Sync gameObject created. Data: " + create);
        }

        /// <summary>
        /// Spawns each valid entry of the initial snapshot and returns true if at least one object
        /// was created. SyncStorage.initSync must be non-null, since its map is read directly.
        /// </summary>
        internal static bool InstantiateInitialObjects() {
            bool consumeSyncs = false;
            bool useSynchronizeLog = SyncController.Instance.useSynchronizeLog;
            
            if (useSynchronizeLog) Debug.Log("SyncInstantiate::InstantiateInitialObjects() - SyncStorage.syncs.Count: " + SyncStorage.initSync);

            // The enumerator is taken from the map before the loop starts, so setting
            // SyncStorage.initSync to null below does not end the iteration.
            foreach (KeyValuePair<long, Com.Privilix.Gameanvil.Protocol.Sync> each in SyncStorage.initSync.SyncMap.Syncs) {
                long syncId = each.Key;
                Com.Privilix.Gameanvil.Protocol.Sync syncData = each.Value;
                if (useSynchronizeLog) Debug.Log("SyncInstantiate::InstantiateInitialObjects() - SyncId: " + syncId + ", Each Base.Sync: " + syncData);
                
                // Checks run in this order: already-live id, null data, then an empty prefab name
                // or missing transform. Each failing case logs a warning and moves to the next
                // entry.
                if (!checkInstantiatable(syncId)) {
                    Debug.LogWarning("SyncInstantiate::InstantiateInitialObjects() - Duplicated sync gameObject. Failed creating new one. SyncId: " + syncId);
                } else if (syncData == null) {
                    Debug.LogWarning("SyncInstantiate::InstantiateInitialObjects() - Failed instantiating gameobject because Base.Sync is null. SyncId: "+ syncId);
                } else if(syncData.PrefabName.Equals("") || syncData.TransformSync == null || syncData.TransformSync.Transform == null) {
                    Debug.LogWarning("SyncInstantiate::InstantiateInitialObjects() - Failed instantiating gameobject because transform or prefab name is not exists. SyncId: "+ syncId);
                } else {
                    GameObject syncGO = RemoteInstantiate(
                        syncId, 
                        syncData.PrefabName, 
                        getPositionfromTransformData(syncData.TransformSync.Transform),
                        getRotationfromTransformData(syncData.TransformSync.Transform)
                    );
                    // A failed instantiate skips the entry without setting consumeSyncs.
                    if (syncGO == null) continue;
                    
                    // Hands the full snapshot entry to the new object so its sync components can
                    // apply their state.
                    syncGO.GetComponent<Sync>()?.OnSynchronize(syncData);
                    if (SyncController.Instance.onInstantiate != null) SyncController.Instance.onInstantiate(syncGO);
                    
                    consumeSyncs = true;
                    // Dropping the snapshot after the first success marks it consumed; the
                    // remaining entries still come from the running enumerator.
                    SyncStorage.initSync = null;
                }
            }

            return consumeSyncs;
        }
        

        /// <summary>
        /// Use when instantiated from network
        /// </summary>
        /// <param name="createSync"></param>
        internal static void InstantiateCreateSyncObject(Com.Privilix.Gameanvil.Protocol.CreateSync createSync) {
            // Queues the prefab name and transform under this id in sendSyncs, so getSyncData
            // returns them and the next Flush includes them.
            SyncStorage.initializeCreateSync(createSync);
            // The created object is discarded here; a failed instantiate shows only through the
            // error it logs.
            RemoteInstantiate(createSync.SyncId, createSync.PrefabName, getPositionfromTransformData(createSync.Transform), getRotationfromTransformData(createSync.Transform));
        }

        private static Vector3 getPositionfromTransformData(Transform t) {
            return new Vector3(t.PositionX, t.PositionY, t.PositionZ);
        }

        private static Quaternion getRotationfromTransformData(Transform t) {
            // The four components are passed straight through without normalizing.
            return new Quaternion(t.QuaternionX, t.QuaternionY, t.QuaternionZ, t.QuaternionW);
        }

        private static Quaternion getRotationfromRigidbody2dData(Transform t) {
            // X and Y are zeroed, leaving a rotation about the Z axis only, as used for 2D
            // objects.
            return new Quaternion(0f, 0f, t.QuaternionZ, t.QuaternionW);
        }
    }
}
