/*
 * Sync types: local or remote creation, an instantiate callback, and the sync-data receiver
 * interface.
 */
using UnityEngine;
using GameAnvil;
using Protocol = Com.Privilix.Gameanvil.Protocol;

namespace GameAnvil {
    public enum CreatedOption { LOCAL, REMOTE }

    public delegate void DelOnInstantiate(GameObject syncGo);
    
    public interface ISync {
        void OnSynchronize(Protocol.Sync syncData);
    }
}
