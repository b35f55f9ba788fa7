/*
 * Mirrors an Animator's parameters over the network in both directions. Each frame, Update
 * collects the parameters whose values differ from lastSync, writes them into this object's Sync
 * record from SyncStorage, and queues that record in SyncStorage.sendSyncs. OnSynchronize applies
 * incoming parameters to the animator. Both paths record values in lastSync, so a value just
 * received is not read back as a local change and sent out again.
 */
using System.Collections.Generic;
using Com.Privilix.Gameanvil.Protocol;
using UnityEngine;

namespace GameAnvil {
    [RequireComponent(typeof(Sync))]
    [AddComponentMenu("GameAnvil/GameAnvil Sync/AnimatorSync")]
    public class AnimatorSync : MonoBehaviour, ISync {
        public  Animator       animator;
        /// <summary>
        /// Last known value for each parameter name, whether sent from here or received. A trigger
        /// stays in it only while its bool still reads true.
        /// </summary>
        private Com.Privilix.Gameanvil.Protocol.AnimatorSync lastSync;
        private Sync sync;

        private void Awake() {
            if (animator == null) animator = GetComponent<Animator>();

            sync     = gameObject.GetComponent<Sync>();
            lastSync = new Com.Privilix.Gameanvil.Protocol.AnimatorSync();
        }

        private void Update() {
            var animatorData = GetUpdatedAnimatorData();

            // When nothing changed this frame, no record is queued and any entry already waiting
            // for this SyncId is left as it is.
            if (animatorData.AnimatorParameters.Count == 0) return;

            AddSyncDataToSendMap(sync.SyncId, UpdateSyncData(animatorData));
        }

        void ISync.OnSynchronize(Com.Privilix.Gameanvil.Protocol.Sync syncData) {
            Com.Privilix.Gameanvil.Protocol.AnimatorSync animatorData = syncData.AnimatorSync;
            // A Sync that carries only other sections (a transform) has no animator data.
            if (animatorData == null) return;

            foreach (KeyValuePair<string, AnimatorParameter> kv in animatorData.AnimatorParameters) {
                // A parameter with no value set stands for a trigger, which is how
                // GetUpdatedAnimatorData sends one. The default branch also fires a trigger for
                // any case not listed.
                switch (kv.Value.TypeCase) {
                    case AnimatorParameter.TypeOneofCase.FloatValue:
                        animator.SetFloat(kv.Key, kv.Value.FloatValue);
                        break;
                    case AnimatorParameter.TypeOneofCase.IntValue:
                        animator.SetInteger(kv.Key, kv.Value.IntValue);
                        break;
                    case AnimatorParameter.TypeOneofCase.BoolValue:
                        animator.SetBool(kv.Key, kv.Value.BoolValue);
                        break;
                    case AnimatorParameter.TypeOneofCase.None:
                    default:
                        animator.SetTrigger(kv.Key);
                        break;
                }


                // Remove comes before Add because the protobuf map's Add rejects a key that
                // already exists.
                lastSync.AnimatorParameters.Remove(kv.Key);
                lastSync.AnimatorParameters.Add(kv.Key, kv.Value);
            }
        }

        internal Com.Privilix.Gameanvil.Protocol.Sync
            UpdateSyncData(Com.Privilix.Gameanvil.Protocol.AnimatorSync animatorData) {
            Com.Privilix.Gameanvil.Protocol.Sync syncData = SyncStorage.getSyncData(sync.SyncId);
            // Only the animator section of the stored record is replaced; its other fields are
            // kept.
            syncData.AnimatorSync = animatorData;
            return syncData;
        }
        
        internal void AddSyncDataToSendMap(long syncId, Com.Privilix.Gameanvil.Protocol.Sync syncData) {
            SyncStorage.sendSyncs[syncId] = syncData;
        }

        internal Com.Privilix.Gameanvil.Protocol.AnimatorSync GetUpdatedAnimatorData() {
            Com.Privilix.Gameanvil.Protocol.AnimatorSync animatorData = new Com.Privilix.Gameanvil.Protocol.AnimatorSync();
            for (var index = 0; index < animator.parameterCount; index++) {
                var p         = animator.GetParameter(index);
                var parameter = new AnimatorParameter();

                lastSync.AnimatorParameters.TryGetValue(p.name,
                    out AnimatorParameter lastParameter);

                switch (p.type) {
                    case AnimatorControllerParameterType.Float:
                        parameter.FloatValue = animator.GetFloat(p.name);
                        // The comparison is exact, so any float change, however small, is sent. A
                        // parameter not yet in lastSync is always sent.
                        if (lastParameter != null && lastParameter.FloatValue == parameter.FloatValue) continue;
                        break;
                    case AnimatorControllerParameterType.Int:
                        parameter.IntValue = animator.GetInteger(p.name);
                        if (lastParameter != null && lastParameter.IntValue == parameter.IntValue) continue;
                        break;
                    case AnimatorControllerParameterType.Bool:
                        parameter.BoolValue = animator.GetBool(p.name);
                        if (lastParameter != null && lastParameter.BoolValue == parameter.BoolValue) continue;
                        break;
                    case AnimatorControllerParameterType.Trigger:
                        // GetBool reads true while a trigger is set and not yet consumed. The
                        // parameter is left with no value, which the receiver turns into
                        // SetTrigger.
                        if (animator.GetBool(p.name)) {
                            if (lastParameter != null) continue;
                        }
                        else {
                            // Example: "Jump" is set in frame 1 and sent. It is still set in frame
                            // 2, so it is skipped. It is consumed by frame 3 and removed here.
                            // When it is set again in frame 5, it is sent again.
                            lastSync.AnimatorParameters.Remove(p.name);
                            continue;
                        }

                        break;
                }

                lastSync.AnimatorParameters.Remove(p.name);
                lastSync.AnimatorParameters.Add(p.name, parameter);

                animatorData.AnimatorParameters.Add(p.name, parameter);
            }

            return animatorData;
        }
    }
}
