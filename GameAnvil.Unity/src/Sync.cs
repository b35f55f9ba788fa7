using System.Collections.Generic;
using UnityEngine;
using Protocol = Com.Privilix.Gameanvil.Protocol;

namespace GameAnvil {
    /// <summary>
    /// Marks a GameObject as synchronized: it holds the object's sync id, registers the object in
    /// SyncStorage and hands received data to the ISync components on the same GameObject.
    /// </summary>
    [AddComponentMenu("GameAnvil/GameAnvil Sync/Sync")]
    public class Sync : MonoBehaviour {
        [SerializeField]
        [ReadOnlyForInspector]
        private long syncId;
        [SerializeField]
        [ReadOnlyForInspector]
        private int objectId;
        [SerializeField]
        [ReadOnlyForInspector]
        private CreatedOption createdOption = CreatedOption.LOCAL;
        [SerializeField]
        [Tooltip("동기화 데이터를 전달받는 컴포넌트 목록")]
        private List<MonoBehaviour> syncComponents = new List<MonoBehaviour>();

        /// <summary>
        /// Setting the id registers the object at once, so data for a remote object that arrives
        /// before its Start still finds it.
        /// </summary>
        public long SyncId {
            get { return syncId; }
            internal set {
                syncId = value;
                SyncStorage.AddSyncGameObjectData(syncId, this);
            }
        }

        public int ObjectId {
            get { return objectId; }
            internal set { objectId = value; }
        }

        public CreatedOption CreatedOption {
            get { return createdOption; }
            internal set { createdOption = value; }
        }

        /// <summary>
        /// Returns the Sync on the component's GameObject or on the nearest parent, or null.
        /// </summary>
        public static Sync Get(Component component) {
            return component.GetComponentInParent<Sync>();
        }

        public void FindSyncComponents() {
            syncComponents = new List<MonoBehaviour>();
            foreach (ISync each in GetComponents<ISync>()) syncComponents.Add((MonoBehaviour)each);
        }

        void Awake() {
            FindSyncComponents();
        }

        /// <summary>
        /// A LOCAL object made by SyncController.Instantiate takes its id from this client's sync
        /// key and announces itself to the room. Objects placed in a scene have no object id and are
        /// not announced.
        /// </summary>
        void Start() {
            if (CreatedOption != CreatedOption.LOCAL || ObjectId == 0) return;

            // Instantiate names the copy "<prefab>(Clone)"; prefabs are loaded by name from Resources.
            string prefabName = gameObject.name.Replace("(Clone)", "");
            SyncId = SyncIdentity.createSyncId(SyncStorage.MySyncKey, ObjectId);
            // The first SyncMap then carries the prefab name, which the server keeps for later joiners.
            SyncStorage.addSyncData(SyncId, GenerateProtocol.GenerateDefaultSync(prefabName));
            SyncInstantiate.SendInstantiate(prefabName, transform, ObjectId);
        }

        /// <summary>
        /// Paths that already removed the entry (a remote destroy, DestroyAll, leaving the room)
        /// send nothing here.
        /// </summary>
        void OnDestroy() {
            if (SyncStorage.getSyncGameObjectById(SyncId) != this) return;

            SyncStorage.removeSyncGameObjectData(SyncId);
            SyncDestroy.SendDestroySync(SyncId);
        }

        public void OnSynchronize(Protocol.Sync syncData) {
            foreach (ISync each in syncComponents) each.OnSynchronize(syncData);
        }
    }
}
