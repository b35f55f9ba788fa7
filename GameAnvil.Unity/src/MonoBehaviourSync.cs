/*
 * Gives subclasses a sync property that calls Sync.Get once and reuses the result. A null result
 * is fetched again on the next access.
 */
using Google.Protobuf;
using UnityEngine;

namespace GameAnvil {
    public class MonoBehaviourSync : MonoBehaviour {
        private Sync syncCache;

        public Sync sync {
            get {
                if (syncCache == null) {
                    syncCache = Sync.Get(this);
                }

                return syncCache;
            }
        }
    }
}
