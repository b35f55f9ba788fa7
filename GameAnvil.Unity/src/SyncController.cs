/*
 * A single persistent Unity component connects the GameAnvil connector and user controllers to the
 * object-sync layer. On Start it subscribes to login, room and disconnect events and registers
 * handlers for seven sync message types, each wrapped so that results other than success are
 * dropped. Incoming messages update SyncStorage, SyncTimer and a static cache of room custom
 * properties, create or destroy remote objects, and pass per-object state to each Sync component,
 * while Update flushes local changes every frame once the user is logged in and in a room.
 * Entering a room starts a coroutine that requests server time every 10 seconds, and leaving,
 * logging out or losing the session clears all sync objects and resets id allocation. SyncDestroy
 * destroys objects and announces local destructions, and SyncIdentity packs a 32-bit sender key
 * and a 32-bit object id into each 64-bit sync id.
 */
using Com.Privilix.Gameanvil.Protocol;
using GameAnvil.Defines;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Events;
using System.Linq;

namespace GameAnvil
{
    [AddComponentMenu("GameAnvil/GameAnvil Sync/Sync Controller")]
    public class SyncController : MonoBehaviour
    {
        /// <summary>
        /// <para>동기화 관련 로그 출력 여부를 선택하는 옵션</para>
        /// </summary>
        [Tooltip("동기화 관련 로그 출력 여부를 선택하는 옵션")]
        [SerializeField] internal bool useSynchronizeLog = true;

        /// <summary>
        /// <para>방 입장 직후 기존 데이터 자동 동기화 여부를 선택하는 옵션</para>
        /// </summary>
        [Tooltip("방 입장 직후 기존 데이터 자동 동기화 여부를 선택하는 옵션")]
        [SerializeField] public bool lazyLoading = true;

        /// <summary>
        /// Seconds between server-time requests in ResetSyncTimeCoroutine. WaitForSeconds uses
        /// scaled time, so changing Time.timeScale stretches or shrinks this period.
        /// </summary>
        private static readonly int resynchronizeSyncTimeInterval = 10;

        /// <summary>
        /// Static, so the value set by InitializeSynchronization is shared with every reader,
        /// including code that reads it after this component is gone.
        /// </summary>
        private static float synchronizationRate;
        internal float SynchronizationRate { get { return synchronizationRate; } }

        internal GameAnvilManager gameAnvilManager;

        /// <summary>
        /// These two delegate fields are not read or written anywhere in this class.
        /// </summary>
        private Func<ResultCode, SyncMap, Task> syncMapListener;
        private Func<ResultCode, SyncTimeRes, Task> syncTimeResListener;

        /// <summary>
        /// Static cache of room custom properties keyed by name. OnInitSync merges into it,
        /// OnSetCustomProperty and OnRemoveCustomProperty keep it current, DestroyAll replaces it
        /// with an empty dictionary, and GetCustomProperty and SetCustomPropertyCas read it.
        /// </summary>
        private static Dictionary<string, MultiTypeValue> customProperty = new Dictionary<string, MultiTypeValue>();
        /// <summary>
        /// Raised with the key and a flag that is true when the value changed or was removed.
        /// </summary>
        public UnityEvent<string, bool> onCustomPropertyReceived = new UnityEvent<string, bool>();

        public DelOnInstantiate onInstantiate = null;

        /// <summary>
        /// <para>SyncController 싱글턴 인스턴스를 얻기 위한 프로퍼티</para>
        /// <returns>실행 중인 SyncController 인스턴스 또는 null</returns>
        /// </summary>
        public static SyncController Instance { get; private set; }

        /// <summary>
        /// <para>SyncController 중복 생성 방지, Instance 초기화</para>
        /// </summary>
        private void Awake()
        {
            // The first instance wins. A later one destroys its whole GameObject, and Instance
            // keeps pointing at the first.
            if (Instance != null)
            {
                UnityEngine.Debug.LogWarning("Duplicated SyncController. Destroy new one.");
                Destroy(gameObject);
            }
            else
            {
                Instance = this;
                // Keeps the controller, and the listeners it registers, alive across scene loads.
                DontDestroyOnLoad(gameObject);
            }
        }

        private void Start()
        {
            // GameAnvilManager must already exist when Start runs. Without it nothing is
            // registered and the component throws.
            gameAnvilManager = GameAnvilManager.Instance;

            if (gameAnvilManager == null)
            {
                throw new Exception("SyncController::Start() - Failed to start SyncController because GameAnvil Setup Manager instance is null");
            }

            InitializeSynchronization();

            // If the connector or user controller already exists, it is wired now. Otherwise
            // wiring waits for the manager's creation event, so the order in which the two
            // managers start does not matter.
            if (gameAnvilManager.ConnectorController == null)
                gameAnvilManager.onConnectorCreatedSuccess.AddListener(OnConnectorCreated);
            else
                OnConnectorCreated(gameAnvilManager.ConnectorController);

            if (gameAnvilManager.UserController == null)
                gameAnvilManager.onUserCreatedSuccessInternal.AddListener(OnUserCreated);
            else
                OnUserCreated(gameAnvilManager.UserController);
        }

        private void InitializeSynchronization()
        {
            // Application.targetFrameRate is -1 when no frame rate was set, and that case maps to
            // 60. For example, a target of 30 gives a rate of 30, and an unset target gives 60.
            synchronizationRate = Application.targetFrameRate;

            if (synchronizationRate == -1) synchronizationRate = 60;

            if(useSynchronizeLog) 
                UnityEngine.Debug.Log("SyncController::Start() - synchronizationRate: " + synchronizationRate);

            if (SyncTimer.checkIfStopwatchIsHighResolution())
                UnityEngine.Debug.Log("SyncController::Start() - SyncTimer uses realTime since system started to synchronize time.");
            else
                UnityEngine.Debug.Log("SyncController::Start() - SyncTimer uses realTime since program started to synchronize time.");
        }

        private void Update()
        {
            // Nothing is flushed before login completes or outside a room, so local changes stay
            // in SyncStorage until both hold.
            if (gameAnvilManager.State != GameAnvilManager.LoginState.LOGIN_COMPLETE || !gameAnvilManager.UserController.IsJoinedRoom) return;

            // Runs once per frame, so local changes go out at the frame rate.
            SyncStorage.Flush(gameAnvilManager.UserController);
        }

        private void OnDestroy()
        {
            // If another SyncController is still present, this teardown is skipped so that the
            // surviving instance's objects and listeners are left alone.
            if (FindObjectOfType<SyncController>() != null) return;

            // The implicit UnityEngine.Object-to-bool conversion is false for a missing or already
            // destroyed manager. In that case no destroy messages are sent and event listeners are
            // not removed.
            bool isGameAnvilManagerExist = FindObjectOfType<GameAnvilManager>();

            // Sends DestroySync for every locally created object before the message callbacks are
            // removed below.
            if (isGameAnvilManagerExist)
                DestroyAllAndSynchronize();

            RemoveSynchronizeListeners();

            if (isGameAnvilManagerExist) RemoveCallbackListeners();

            Instance = null;
            UnityEngine.Debug.Log("SyncController is destroyed.");
        }

        private void OnApplicationPause(bool pause)
        {
            // Only resuming from pause triggers a new server-time request, because the local clock
            // may have drifted while suspended.
            if (pause) return;
            else
                SyncTimer.requireServerTime();
        }

        IEnumerator ResetSyncTimeCoroutine()
        {
            // The loop ends on its own once the user controller is gone or the user is no longer
            // in a room. The first request is sent immediately, then one every 10 seconds.
            while (gameAnvilManager.UserController != null && gameAnvilManager.UserController.IsJoinedRoom)
            {
                SyncTimer.requireServerTime();
                yield return new WaitForSeconds(resynchronizeSyncTimeInterval);
            }
        }

        /// <summary>
        /// <para>GameObject를 생성함으로 게임 내 모든 유저와 동기화시킨다.<br/>
        /// All players are synchronized by generating SyncGameObject</para>
        /// <para>방 안에 있는 모든 유저와 동기화 시킨다.</para>
        /// <code>
        ///    [Example]
        ///        void Awake()
        ///        {
        ///          Instantiate(yourSyncComponent, ...);
        ///        }
        /// </code>
        /// <para><br/>the yourSyncComponent must inherit from SyncGameObject class.</para>
        /// <para>yourSyncComponent는 반드시 SyncGameObject 클래스를 상속해야 합니다.</para>
        /// </summary>
        /// <param name="prefabName">Instantiate GameObject</param>
        /// <param name="position">Generate position</param>
        /// <param name="rotation">Rotation value</param>
        /// <returns>Instantiated GameObject or null. GameObject 혹은 null.</returns>
        public GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation)
        {
            // The returned object is whatever SyncInstantiate.LocalInstantiate returns, which may
            // be null as the summary notes.
            return SyncInstantiate.LocalInstantiate(prefabName, position, rotation);
        }

        /// <summary>
        /// <para>Destroy the object with the [syncId] and synchronize it to all users.<br/>
        /// [syncId]에 해당하는 오브젝트를 파괴하고 모든 유저에게 동기화시킨다.</para>
        /// </summary>
        /// <param name="syncId">An unique ID for each object used by SyncGameObject. Equivalent to viewId. SyncGameObject가 사용하는 오브젝트별 고유 ID. viewId와 같음.</param>
        public void Destroy(long syncId)
        {
            // An unknown syncId looks up as null, and DestroyGameObject ignores null, so the call
            // does nothing in that case.
            SyncDestroy.DestroyGameObject(SyncStorage.getSyncGameObjectById(syncId));
        }

        /// <summary>
        /// <para>Destroys all synchronized objects generated in the current room and synchronizes with all users in the room based on the time when the scene moved.<br/>
        /// 현재 방에서 생성한 동기화 오브젝트를 전부 파괴하며, Scene 이동하는 시점 기준으로 방안에 있는 모든 유저와 동기화.</para>
        /// </summary>
        public void DestroyAll ()
        {
            if (useSynchronizeLog) UnityEngine.Debug.Log("SyncController::DestroyAll() - Number of sync gameObjects to destroy: " + SyncStorage.syncGOs.Count);
            // Destroys every stored object, local and remote. No DestroySync is sent from here,
            // unlike DestroyAllAndSynchronize.
            foreach (KeyValuePair<long, Sync> pair in SyncStorage.syncGOs) SyncDestroy.DestroyGameObject(pair.Value);
            SyncStorage.clearSyncStorage();
            // Custom properties are dropped together with the objects, so GetCustomProperty
            // returns defaults until a new InitSync or SetCustomProperty arrives.
            customProperty = new Dictionary<string, MultiTypeValue>();
        }

        internal void DestroyAllAndSynchronize()
        {
            if (useSynchronizeLog) UnityEngine.Debug.Log("SyncController::DestroyAllAndSynchronize() - Number of sync gameObjects to destroy: " + SyncStorage.syncGOs.Count);
            // Iterates a copy because removeSyncGameObjectData changes SyncStorage.syncGOs inside
            // the loop, and changing a Dictionary during foreach throws InvalidOperationException.
            foreach (KeyValuePair<long, Sync> pair in new Dictionary<long, Sync>(SyncStorage.syncGOs))
            {
                // 씬 변경시 GameObject가 소멸되지 않는 경우의 예외 처리 - 생기면 안되지만, 이동하는 쪽에서 의도되지 않은 동작으로 playerID를 갱신하거나 다른 오브젝트 삭제에 영향 생기면 안됨.
                if (pair.Value.CreatedOption != CreatedOption.LOCAL) continue;

                // The entry is removed before the object is destroyed and the message is sent, so
                // later lookups of this id find nothing.
                SyncStorage.removeSyncGameObjectData(pair.Key);
                SyncDestroy.DestroyGameObject(pair.Value);
                SyncDestroy.SendDestroySync(pair.Key);
            }
        }

        /// <summary>
        /// Adapts a one-argument handler to the user controller's callback signature. The
        /// controller argument is ignored, a non-success result code returns a completed task
        /// without calling the handler, and every path is synchronous.
        /// </summary>
        private Func<GameAnvilUserController, ResultCode, T, Task> IfSuccess<T>(Action<T> messageCallback)
        {
            return (userController, resultCode, message) =>
            {
                if (resultCode != ResultCode.SUCCESS)
                    return Task.CompletedTask;

                messageCallback(message);
                return Task.CompletedTask;
            };
        }

        public void OnInitSync (InitSync initSync)
        {
            // ServerSyncTime is in milliseconds. The log line divides by 1000 and rounds to 3
            // decimals, so 12345678 is printed as 12345.678.
            SyncTimer.initializeTimes(initSync.ServerSyncTime);
            GameAnvilLogger.Debug("startServerTime: " + Math.Round(initSync.ServerSyncTime / 1000.0, 3));

            SyncStorage.initializeInitSync(initSync);
            // Merges into the cache: keys in the message overwrite existing ones, and keys absent
            // from it are kept.
            foreach (KeyValuePair<string, MultiTypeValue> pair in initSync.CustomProperty) customProperty[pair.Key] = pair.Value;
            // With lazyLoading on, existing room objects are not created here, and
            // InstantiateSyncObject must be called later to create them.
            if (!lazyLoading) InstantiateSyncObject();
        }

        public void OnCreateSync (CreateSync createSync)
        {
            // The creator's sync key is the high 32 bits of the id, so objects this client created
            // are not instantiated a second time from the server echo.
            if (SyncStorage.MySyncKey != SyncIdentity.getSyncKeyFromSyncId(createSync.SyncId)) // 자신이 보낸 메세지는 받지 않음
            {
                SyncInstantiate.InstantiateCreateSyncObject(createSync);
                GameAnvilLogger.Debug("Created remote sync gameObject. SyncId: " + createSync.SyncId);
            }
        }

        public void OnDestroySync (DestroySync destroySync)
        {
            GameAnvilLogger.Debug("Received DestroySync Packet. SyncId:" + destroySync.SyncId + ", Sender SyncKey: " + destroySync.SyncKey);
            if (SyncStorage.MySyncKey != destroySync.SyncKey)
            {
                // The object is looked up before its entry is removed, because the lookup by id
                // fails once the entry is gone.
                Sync destroySyncGO = SyncStorage.getSyncGameObjectById(destroySync.SyncId);
                SyncStorage.removeSyncGameObjectData(destroySync.SyncId); // Prevents the Sync object from being deleted meaninglessly twice due to a collision with SendDestroySync in SyncGameObject::OnDestroy()
                SyncDestroy.DestroyGameObject(destroySyncGO);
            }
        }

        public void OnSyncMap (SyncMap syncMap)
        {
            // A whole map sent by this client is skipped, since local objects already hold that
            // state.
            if (syncMap.SyncKey == SyncStorage.MySyncKey) return;

            // Each entry is passed to the Sync component registered under its id. Ids with no
            // local object are dropped by triggerSynchronize.
            foreach (KeyValuePair<long, Com.Privilix.Gameanvil.Protocol.Sync> pair in syncMap.Syncs) triggerSynchronize(pair.Key, pair.Value);
        }

        public void OnSyncTimeRes(SyncTimeRes syncTimeRes)
        {
            // Each periodic server-time reply resets SyncTimer, the same way InitSync does.
            SyncTimer.initializeTimes(syncTimeRes.ServerSyncTime);
        }

        public void OnSetCustomProperty(SetCustomProperty setCustomProperty)
        {
            // A missing key leaves beforeValue null, and Equals(null) is false, so a first
            // assignment always reports a change.
            customProperty.TryGetValue(setCustomProperty.Key, out MultiTypeValue beforeValue);
            bool isDifferent = !setCustomProperty.CustomValue.Equals(beforeValue);

            // Remove then Add overwrites the entry. Add alone would throw for a key that is
            // already present.
            customProperty.Remove(setCustomProperty.Key);
            customProperty.Add(setCustomProperty.Key, setCustomProperty.CustomValue);

            onCustomPropertyReceived?.Invoke(setCustomProperty.Key, isDifferent);
        }

        public void OnRemoveCustomProperty(RemoveCustomProperty removeCustomProperty)
        {
            customProperty.Remove(removeCustomProperty.Key);

            // Reports a change even when the key was not cached.
            onCustomPropertyReceived?.Invoke(removeCustomProperty.Key, true);
        }

        private void RemoveSynchronizeListeners()
        {
            // Only the message callbacks are removed here. RemoveCallbackListeners removes the
            // same seven callbacks again and also the event subscriptions.
            if (gameAnvilManager.UserController == null)
            {
                UnityEngine.Debug.LogWarning("SyncController::RemoveListeners() - Failed to remove listeners because userAgent is null.");
                return;
            }

            gameAnvilManager.UserController.RemoveMessageCallback<InitSync>();
            gameAnvilManager.UserController.RemoveMessageCallback<CreateSync>();
            gameAnvilManager.UserController.RemoveMessageCallback<DestroySync>();
            gameAnvilManager.UserController.RemoveMessageCallback<SyncMap>();
            gameAnvilManager.UserController.RemoveMessageCallback<SetCustomProperty>();
            gameAnvilManager.UserController.RemoveMessageCallback<RemoveCustomProperty>();
            gameAnvilManager.UserController.RemoveMessageCallback<SyncTimeRes>();
        }

        internal void OnConnectorCreated(GameAnvilConnectorController connectorController)
        {
            // Every disconnect clears all sync state through ClearSync.
            connectorController.OnDisconnect += OnDisconnect;
        }

        internal void OnUserCreated(GameAnvilUserController userController)
        {
            // Successful create, join or match of a room starts time resynchronization. Successful
            // leave or logout, and every forced leave, forced logout, admin kick-out, session
            // close or disconnect, clears sync state.
            userController.onLoginInternal.AddListener(OnUserLogin);
            userController.onCreateRoomInternal.AddListener(OnUserCreateRoom);
            userController.onJoinRoomInternal.AddListener(OnUserJoinRoom);
            userController.onMatchRoomInternal.AddListener(OnMatchRoom);
            userController.onLeaveRoomInternal.AddListener(OnLeaveRoom);
            userController.onLogoutInternal.AddListener(OnLogout);
            userController.OnMatchUserDoneInternal += OnMatchUserDone;
            userController.OnForceLeaveRoomInternal += OnForceLeaveRoom;
            userController.OnForceLogoutInternal += OnForceLogout;
            userController.OnSessionCloseInternal += OnSessionClose;
            userController.OnAdminKickoutInternal += OnAdminKickout;

            // Each handler runs only for successful results, through IfSuccess.
            userController.SetMessageCallback<InitSync>(IfSuccess<InitSync>(OnInitSync));
            userController.SetMessageCallback<CreateSync>(IfSuccess<CreateSync>(OnCreateSync));
            userController.SetMessageCallback<DestroySync>(IfSuccess<DestroySync>(OnDestroySync));
            userController.SetMessageCallback<SyncMap>(IfSuccess<SyncMap>(OnSyncMap));
            userController.SetMessageCallback<SyncTimeRes>(IfSuccess<SyncTimeRes>(OnSyncTimeRes));
            userController.SetMessageCallback<SetCustomProperty>(IfSuccess<SetCustomProperty>(OnSetCustomProperty));
            userController.SetMessageCallback<RemoveCustomProperty>(IfSuccess<RemoveCustomProperty>(OnRemoveCustomProperty));
            GameAnvilLogger.Debug("SyncController::OnUserAgentCreated() - Add callback listeners. user: " + gameAnvilManager.UserController);
        }

        internal void OnUserLogin(ErrorResult<ResultCodeLogin, LoginResult> result)
        {
            if (result.ErrorCode != ResultCodeLogin.GA_SUCCESS)
                return;

            // After a relogin into a room the user was already in, SyncStorage and the object-id
            // counter are rebuilt from the returned InitSync, so new local objects do not reuse
            // ids the room still holds.
            if (result.Data.IsRelogined && result.Data.IsJoinedRoom)
            {
                SyncStorage.initializeInitSync(result.Data.InitSync);
                SyncIdentity.InitializeObjectKey(result.Data.InitSync);
                if (!lazyLoading) InstantiateSyncObject();
            }
        }

        internal void OnEnterRoom()
        {
            // Starts a new coroutine on every successful room entry. Each coroutine stops once the
            // user is no longer in a room.
            StartCoroutine(ResetSyncTimeCoroutine());
        }

        public void InstantiateSyncObject()
        {
            // This is the call that must follow OnInitSync or a relogin when lazyLoading is on.
            SyncInstantiate.InstantiateInitialObjects();
            UnityEngine.Debug.Log("Initialized Objects.");
        }

        internal void OnUserCreateRoom(ErrorResult<ResultCodeCreateRoom, CreatedRoomResult> createRoomResult)
        {
            if (createRoomResult.ErrorCode != ResultCodeCreateRoom.SUCCESS)
                return;

            OnEnterRoom();
        }

        internal void OnUserJoinRoom(ErrorResult<ResultCodeJoinRoom, JoinRoomResult> joinRoomResult)
        {
            if (joinRoomResult.ErrorCode != ResultCodeJoinRoom.SUCCESS)
                return;

            OnEnterRoom();
        }

        internal void OnMatchRoom(ErrorResult<ResultCodeMatchRoom, MatchResult> matchRoomResult)
        {
            if (matchRoomResult.ErrorCode != ResultCodeMatchRoom.SUCCESS)
                return;

            OnEnterRoom();
        }

        internal void OnMatchUserDone(GameAnvilUser user, ResultCodeMatchUserDone resultCodeMatchUserDone, MatchResult matchResult)
        {
            if (resultCodeMatchUserDone != ResultCodeMatchUserDone.SUCCESS)
                return;

            OnEnterRoom();
        }

        internal void OnLeaveRoom(ErrorResult<ResultCodeLeaveRoom, Payload> leaveRoomResult)
        {
            if (leaveRoomResult.ErrorCode != ResultCodeLeaveRoom.SUCCESS)
                return;

            // Leave and logout clear state only on success. The forced and connection-loss paths
            // below clear it unconditionally.
            ClearSync();
        }

        internal void OnLogout(ErrorResult<ResultCodeLogout, LogoutResult> logoutResult)
        {
            if (logoutResult.ErrorCode != ResultCodeLogout.SUCCESS)
                return;

            ClearSync();
        }

        internal void OnDisconnect(ResultCodeDisconnect resultCodeDisconnect, Payload payload)
        {
            ClearSync();
        }

        internal void OnForceLeaveRoom(GameAnvilUser user, int roomId, Payload payload)
        {
            ClearSync();
        }

        internal void OnForceLogout(GameAnvilUser user, Payload payload)
        {
            ClearSync();
        }

        internal void OnAdminKickout(GameAnvilUser user, string message)
        {
            ClearSync();
        }

        internal void OnSessionClose(GameAnvilUser user, ResultCodeSessionClose resultCodeSessionClose, Payload payload)
        {
            ClearSync();
        }

        internal void RemoveCallbackListeners()
        {
            // Re-reads the singleton rather than trusting the cached field. Each missing piece
            // stops the removal at that point, so later listeners stay registered.
            gameAnvilManager = GameAnvilManager.Instance;
            if (gameAnvilManager == null)
            {
                UnityEngine.Debug.LogWarning("SyncController::RemoveCallbackListeners() - Failed to remove callback listeners because GameAnvilConnector instance is null.");
                return;
            }

            GameAnvilConnectorController connectorController = gameAnvilManager.ConnectorController;
            if (connectorController == null)
            {
                UnityEngine.Debug.LogWarning("SyncController::RemoveCallbackListeners() - Failed to remove callback listeners because connectionAgent is null.");
                return;
            }

            connectorController.OnDisconnect -= OnDisconnect;

            GameAnvilUserController userController = gameAnvilManager.UserController;
            if (userController == null)
            {
                UnityEngine.Debug.LogWarning("SyncController::RemoveCallbackListeners() - Failed to remove callback listeners because userAgent is null.");
                return;
            }
            userController.onLoginInternal.RemoveListener(OnUserLogin);
            userController.onCreateRoomInternal.RemoveListener(OnUserCreateRoom);
            userController.onJoinRoomInternal.RemoveListener(OnUserJoinRoom);
            userController.onMatchRoomInternal.RemoveListener(OnMatchRoom);
            userController.onLeaveRoomInternal.RemoveListener(OnLeaveRoom);
            userController.onLogoutInternal.RemoveListener(OnLogout);
            userController.OnMatchUserDoneInternal -= OnMatchUserDone;
            userController.OnForceLeaveRoomInternal -= OnForceLeaveRoom;
            userController.OnForceLogoutInternal -= OnForceLogout;
            userController.OnSessionCloseInternal -= OnSessionClose;
            userController.OnAdminKickoutInternal -= OnAdminKickout;

            userController.RemoveMessageCallback<InitSync>();
            userController.RemoveMessageCallback<CreateSync>();
            userController.RemoveMessageCallback<DestroySync>();
            userController.RemoveMessageCallback<SyncMap>();
            userController.RemoveMessageCallback<SyncTimeRes>();
            userController.RemoveMessageCallback<SetCustomProperty>();
            userController.RemoveMessageCallback<RemoveCustomProperty>();
        }

        private void ClearSync()
        {
            // Id allocation is reset as well as objects and custom properties, so the next local
            // object gets object id 1.
            SyncIdentity.ResetObjectKey();
            DestroyAll();
        }

        internal void triggerSynchronize(long syncId, Com.Privilix.Gameanvil.Protocol.Sync syncData)
        {
            Sync syncGO = SyncStorage.getSyncGameObjectById(syncId);

            // A syncId with no registered object is ignored.
            syncGO?.OnSynchronize(syncData);
        }

        /// <summary>
        /// Only int, float, string and bool are stored. Any other type, and a null string (which
        /// fails the is-check), yields a value whose case is None. For example, a double 1.5 is
        /// sent as an empty value.
        /// </summary>
        private static MultiTypeValue NewMultiTypeValue<T>(T value)
        {
            MultiTypeValue multiTypeValue = new MultiTypeValue();

            if (value is int)
            {
                multiTypeValue.IntValue = (int)(object)value;
            }
            else if (value is float)
            {
                multiTypeValue.FloatValue = (float)(object)value;
            }
            else if (value is string)
            {
                multiTypeValue.StringValue = (string)(object)value;
            }
            else if (value is bool)
            {
                multiTypeValue.BoolValue = (bool)(object)value;
            }

            return multiTypeValue;
        }

        public void SetCustomProperty<T>(string key, T value)
        {
            // Setting a property requires being in a room. Otherwise an error is logged and
            // nothing is sent.
            if (!gameAnvilManager.UserController.IsJoinedRoom)
            {
                UnityEngine.Debug.LogError("SyncController::SetCustomProperty() - This API can be used after entering the room.");
                return;
            }

            SetCustomProperty setCustomProperty = new SetCustomProperty()
            {
                Key = key,
                CustomValue = NewMultiTypeValue<T>(value)
            };

            // Only sends the request. The local cache and onCustomPropertyReceived change when the
            // server's SetCustomProperty message reaches OnSetCustomProperty.
            gameAnvilManager.UserController.SendUser(setCustomProperty);
        }

        public void SetCustomPropertyCas<T>(string key, T value)
        {
            if (!gameAnvilManager.UserController.IsJoinedRoom)
            {
                UnityEngine.Debug.LogError("SyncController::SetCustomPropertyCAS() - This API can be used after entering the room.");
                return;
            }

            // The expected value is whatever the local cache holds right now, or null when the key
            // is not cached, so a stale cache sends a stale expectation.
            customProperty.TryGetValue(key, out MultiTypeValue expectedValue);

            SetCustomPropertyCas setCustomPropertyCas = new SetCustomPropertyCas()
            {
                Key = key,
                CustomValue = NewMultiTypeValue<T>(value),
                CustomValueExpected = expectedValue
            };

            Instance.gameAnvilManager.UserController.SendUser(setCustomPropertyCas);
        }

        public T GetCustomProperty<T>(string key)
        {
            if (!gameAnvilManager.UserController.IsJoinedRoom)
            {
                UnityEngine.Debug.LogError("SyncController::GetCustomProperty() - This API can be used after entering the room.");
                return default(T);
            }

            // Reads only the local cache, with no server round trip. A missing key gives
            // default(T).
            if (!customProperty.TryGetValue(key, out MultiTypeValue value)) return default(T);

            switch (value.ValueCase)
            {
                case MultiTypeValue.ValueOneofCase.None: return default(T);
                // Unboxing requires T to match the stored type exactly. An int stored as 5 read
                // with T=float or T=long throws InvalidCastException, while T=object works.
                case MultiTypeValue.ValueOneofCase.IntValue: return (T)(object)value.IntValue;
                case MultiTypeValue.ValueOneofCase.FloatValue: return (T)(object)value.FloatValue;
                case MultiTypeValue.ValueOneofCase.StringValue: return (T)(object)value.StringValue;
                case MultiTypeValue.ValueOneofCase.BoolValue: return (T)(object)value.BoolValue;
            }

            return default(T);
        }

        public void RemoveCustomProperty(string key)
        {
            if (!gameAnvilManager.UserController.IsJoinedRoom)
            {
                UnityEngine.Debug.LogError("SyncController::RemoveCustomProperty() - This API can be used after entering the room.");
                return;
            }

            RemoveCustomProperty removeCustomProperty = new RemoveCustomProperty()
            {
                Key = key
            };

            // As with setting, the cached entry goes away only when the server's
            // RemoveCustomProperty message is handled.
            gameAnvilManager.UserController.SendUser(removeCustomProperty);
        }
    }

    internal static class SyncDestroy
    {
        /// <summary>
        /// Each failed precondition logs a warning and returns without sending, so the destruction
        /// is then visible only locally.
        /// </summary>
        internal static void SendDestroySync (long syncId)
        {
            GameAnvilManager gameAnvilManager = GameAnvilManager.Instance;
            if (gameAnvilManager == null)
            {
                UnityEngine.Debug.LogWarning("SyncDestroy::SendDestroySync() - GameAnvilConnector is null.");
                return;
            }

            if (!gameAnvilManager.ConnectorController.IsConnected)
            {
                UnityEngine.Debug.LogWarning("SyncDestroy::SendDestroySync() - Failed Sending DestroySync because user is not connected.");
                return;
            }

            if (!gameAnvilManager.UserController.IsLoggedIn)
            {
                UnityEngine.Debug.LogWarning("SyncDestroy::SendDestroySync() - Failed Sending DestroySync because user is not logged in.");
                return;
            }

            DestroySync message = new DestroySync();
            message.SyncId = syncId;
            // Carries the sender's key so that receivers can recognise and skip their own
            // DestroySync in OnDestroySync.
            message.SyncKey = SyncStorage.MySyncKey;

            
            gameAnvilManager.UserController.SendUser(message);

            if (SyncController.Instance != null && SyncController.Instance.useSynchronizeLog) UnityEngine.Debug.Log("SyncDestroy::SendDestroySync() - SendDestroySync Success. syncId: " + syncId);
        }

        internal static void DestroyGameObject (Sync syncGO)
        {
            // UnityEngine.Object.Destroy takes effect at the end of the frame, so the object still
            // exists for the rest of the current frame. An id with no object (a null lookup) is
            // ignored.
            if (syncGO == null) return;
            UnityEngine.Object.Destroy(syncGO.gameObject);
            // Logging is skipped when no SyncController instance exists.
            if (SyncController.Instance != null && SyncController.Instance.useSynchronizeLog) UnityEngine.Debug.Log("SyncDestroy::DestroyGameObject() - Destroy GameObject Success.");
        }
    }

    internal static class SyncIdentity
    {
        /// <summary>
        /// Ids in this queue are handed out first-in, first-out before any new id is counted up.
        /// ResetObjectKey empties it.
        /// </summary>
        internal static Queue<int> recycledObjectId = new Queue<int>();

        /// <summary>
        /// The last counted object id for this client. It is 0 after a reset, so the first counted
        /// id is 1.
        /// </summary>
        private static int objectKey;

        internal static long createSyncId (int syncKey, int objectId)
        {
            // The sync key fills the high 32 bits and the object id the low 32 bits. For example,
            // key 3 and object 7 give 3 × 4294967296 + 7 = 12884901895.
            return ((long)syncKey << 32) + objectId;
        }

        internal static int createObjectId()
        {
            if (recycledObjectId.Count > 0)
            {
                int recycledId = recycledObjectId.Dequeue();
                if (SyncController.Instance.useSynchronizeLog) UnityEngine.Debug.Log("SyncIdentity::createObjectId() - Recycled Object Id: " + recycledId);
                return recycledId;
            }

            int objectId;

            // Counts 1, 2, … up to int.MaxValue − 1, then the modulo wraps to 0. The increment
            // never reaches past int.MaxValue, so it cannot overflow.
            objectKey = ++objectKey % int.MaxValue; 
            objectId = objectKey;

            if (SyncController.Instance.useSynchronizeLog) UnityEngine.Debug.Log("SyncIdentity::createObjectId() - Created Object Id: " + objectId);

            return objectId;
        }

        internal static int getSyncKeyFromSyncId (long syncId)
        {
            // The arithmetic shift recovers the high half. 12884901895 >> 32 gives 3.
            return (int)(syncId >> 32);
        }

        internal static int getObjectIdFromSyncId (long syncId)
        {
            // The cast keeps only the low 32 bits. 12884901895 gives 7.
            return (int)syncId;
        }

        internal static void InitializeObjectKey(InitSync initSync)
        {
            foreach (var sync in initSync.SyncMap.Syncs)
            {
                // Only entries whose high 32 bits equal this client's key are considered.
                if (SyncStorage.MySyncKey != (int)(sync.Key >> 32)) continue;

                int currObjKey = (int)sync.Key;

                // The counter only moves up to the largest own object id found. With own ids 4 and
                // 9, the next new id is 10.
                if (currObjKey > objectKey) objectKey = currObjKey;
            }

            if (objectKey != 0 && SyncController.Instance.useSynchronizeLog) UnityEngine.Debug.Log("SyncIdenntity::InitializeObjectId() - Restore Object Key: " + objectKey);
        }

        internal static void ResetObjectKey()
        {
            // Clearing both the counter and the recycle queue means no id from the previous room
            // is handed out again.
            objectKey = 0;
            recycledObjectId.Clear();
            
            if (SyncController.Instance.useSynchronizeLog) UnityEngine.Debug.Log("SyncIdenntity::ResetObjectKey()");
        }
    }
}
