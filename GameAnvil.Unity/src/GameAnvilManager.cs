/*
 * Runs one client session as a scene-persistent singleton: Login connects, authenticates and logs
 * in a user in that order, and InternalLogout unwinds the same steps in reverse, both recording
 * every step in State. The State setter raises the internal and then the public change event on
 * every assignment, so listeners see each transition. The progress checks compare enum positions,
 * which lets Login and Logout refuse to start while the other is running. Update watches a
 * completed session and starts a logout once the user controller reports it is no longer logged
 * in, while OnForceDisconnect only resets State when the connector reports a disconnect.
 */
using System;
using System.Threading.Tasks;
using GameAnvil.Defines;
using GameAnvil.Exceptions;
using UnityEngine;
using UnityEngine.Events;

namespace GameAnvil
{
    /// <summary>
    /// Handles all network-related activities
    /// </summary>
    [AddComponentMenu("GameAnvil/GameAnvil Sync/GameAnvil Manager")]
    public class GameAnvilManager : MonoBehaviour
    {
        /// <summary>
        /// Members are ordered as the session moves forward and back. IsLoginInProgress and
        /// IsLogoutInProgress compare positions, so inserting or reordering members changes which
        /// states count as busy.
        /// </summary>
        public enum LoginState
        {
            NOT_CONNECTED,

            CONNECT_IN_PROGRESS,
            CONNECT_COMPLETE,

            AUTHENTICATE_IN_PROGRESS,
            AUTHENTICATE_COMPLETE,

            LOGIN_IN_PROGRESS,
            LOGIN_COMPLETE,

            LOGOUT_IN_PROGRESS,
            LOGOUT_COMPLETE,

            DISCONNECT_IN_PROGRESS,
            DISCONNECT_COMPLETE,
        }

        public enum LoginFailReason
        {
            /// <summary>
            /// START_FAIL values come from Login's guard checks, before any connector is created or
            /// any network call is made.
            /// </summary>
            START_FAIL_LOGIN_IN_PROGRESS,
            START_FAIL_LOGOUT_IN_PROGRESS,
            START_FAIL_ALREADY_LOGGED_IN,

            CONNECT_FAIL,
            CONNECT_FAIL_INVALID_IP,
            CONNECT_FAIL_INVALID_PORT,

            AUTH_FAIL_CONTENT,
            AUTH_FAIL_INVALID_ACCOUNT_ID,
            AUTH_FAIL_SYSTEM_ERROR,
            AUTH_FAIL_TIMEOUT,
            AUTH_FAIL_PARSE_ERROR,

            LOGIN_FAIL_CONTENT,
            LOGIN_FAIL_NOT_EXIST_NODE,
            LOGIN_FAIL_INVALID_SERVICEID,
            LOGIN_FAIL_INVALID_SERVICE_NAME,
            LOGIN_FAIL_TIMEOUT_GAME_SERVER,
            LOGIN_FAIL_INVALID_USERTYPE,
            LOGIN_FAIL_INVALID_USERID,
            LOGIN_FAIL_INVALID_CHANNEL_ID,
            LOGIN_FAIL_INVALID_SUB_ID,
            LOGIN_FAIL_LOGINED_OTHER_SERVICE,
            LOGIN_FAIL_LOGINED_OTHER_CHANNEL,
            LOGIN_FAIL_LOGINED_OTHER_USER_TYPE,
            LOGIN_FAIL_LOGINED_OTHER_DEVICE,
            LOGIN_FAIL_SYSTEM_ERROR,
            LOGIN_FAIL_PARSE_ERROR,
            LOGIN_FAIL_TIMEOUT,

            UNKNOWN_ERROR
        }

        public enum LogoutFailReason
        {
            /// <summary>
            /// START_FAIL values come from Logout's guard checks and are returned without touching
            /// the connector or user.
            /// </summary>
            START_FAIL_LOGIN_IN_PROGRESS,
            START_FAIL_LOGOUT_IN_PROGRESS,
            START_FAIL_NOT_LOGGED_IN,

            LOGOUT_FAIL_PARSE_ERROR,
            LOGOUT_FAIL_TIMEOUT,
            LOGOUT_FAIL_SYSTEM_ERROR,
            LOGOUT_FAIL_INVALID_PROTOCOL,
            LOGOUT_FAIL_CONTENT,

            UNKNOWN_ERROR
        }

        /// <summary>
        /// Outcome of Login. loginFailReasonCode is null only on success, where UserController is
        /// also set. Failures carry the reason plus whichever server results were received, while
        /// exceptions thrown during login are rethrown by Login rather than wrapped here.
        /// </summary>
        public sealed class LoginResult
        {
            public readonly ErrorResult<ResultCodeAuth, AuthenticationResult>? authenticationResult;
            public readonly ErrorResult<ResultCodeLogin, Defines.LoginResult>? loginResult;
            public readonly LoginFailReason? loginFailReasonCode;

            public readonly GameAnvilUserController UserController;

            internal LoginResult(ErrorResult<ResultCodeAuth, AuthenticationResult>? authenticationResult, ErrorResult<ResultCodeLogin, Defines.LoginResult>? loginResult, GameAnvilUserController userController, LoginFailReason? loginFailReasonCode)
            {
                this.authenticationResult = authenticationResult;
                this.loginResult = loginResult;
                UserController = userController;
                this.loginFailReasonCode = loginFailReasonCode;
            }

            /// <summary>
            /// Used for guard rejections, where no server response exists, so both result fields
            /// stay null.
            /// </summary>
            internal LoginResult(LoginFailReason loginFailReason) : this(null, null, null, loginFailReason)
            {
            }

            /// <summary>
            /// Used when authentication returns a non-success code. Each listed code maps to the
            /// reason of the same name, and any other code becomes UNKNOWN_ERROR.
            /// </summary>
            internal LoginResult(ErrorResult<ResultCodeAuth, AuthenticationResult> authenticationResult) : this(authenticationResult, null, null, null)
            {
                switch (authenticationResult.ErrorCode)
                {
                    case ResultCodeAuth.AUTH_FAIL_TIMEOUT:
                        loginFailReasonCode = LoginFailReason.AUTH_FAIL_TIMEOUT;
                        break;
                    case ResultCodeAuth.AUTH_FAIL_SYSTEM_ERROR:
                        loginFailReasonCode = LoginFailReason.AUTH_FAIL_SYSTEM_ERROR;
                        break;
                    case ResultCodeAuth.AUTH_FAIL_PARSE_ERROR:
                        loginFailReasonCode = LoginFailReason.AUTH_FAIL_PARSE_ERROR;
                        break;
                    case ResultCodeAuth.AUTH_FAIL_CONTENT:
                        loginFailReasonCode = LoginFailReason.AUTH_FAIL_CONTENT;
                        break;
                    case ResultCodeAuth.AUTH_FAIL_INVALID_ACCOUNT_ID:
                        loginFailReasonCode = LoginFailReason.AUTH_FAIL_INVALID_ACCOUNT_ID;
                        break;
                    default:
                        loginFailReasonCode = LoginFailReason.UNKNOWN_ERROR;
                        break;
                }
            }

            /// <summary>
            /// Used when login fails after a successful authentication, so both server results are
            /// kept. Unlisted login codes become UNKNOWN_ERROR.
            /// </summary>
            internal LoginResult(ErrorResult<ResultCodeAuth, AuthenticationResult> authenticationResult, ErrorResult<ResultCodeLogin, Defines.LoginResult> loginResult) : this(authenticationResult, loginResult, null, null)
            {
                switch (loginResult.ErrorCode)
                {
                    case ResultCodeLogin.LOGIN_FAIL_TIMEOUT:
                        loginFailReasonCode = LoginFailReason.LOGIN_FAIL_TIMEOUT;
                        break;
                    case ResultCodeLogin.LOGIN_FAIL_SYSTEM_ERROR:
                        loginFailReasonCode = LoginFailReason.LOGIN_FAIL_SYSTEM_ERROR;
                        break;
                    case ResultCodeLogin.LOGIN_FAIL_PARSE_ERROR:
                        loginFailReasonCode = LoginFailReason.LOGIN_FAIL_PARSE_ERROR;
                        break;
                    case ResultCodeLogin.LOGIN_FAIL_NOT_EXIST_NODE:
                        loginFailReasonCode = LoginFailReason.LOGIN_FAIL_NOT_EXIST_NODE;
                        break;
                    // The game-instance timeout code is reported as
                    // LOGIN_FAIL_TIMEOUT_GAME_SERVER.
                    case ResultCodeLogin.LOGIN_FAIL_TIMEOIUT_GAME_INSTANCE:
                        loginFailReasonCode = LoginFailReason.LOGIN_FAIL_TIMEOUT_GAME_SERVER;
                        break;
                    case ResultCodeLogin.LOGIN_FAIL_CONTENT:
                        loginFailReasonCode = LoginFailReason.LOGIN_FAIL_CONTENT;
                        break;
                    case ResultCodeLogin.LOGIN_FAIL_INVALID_SERVICEID:
                        loginFailReasonCode = LoginFailReason.LOGIN_FAIL_INVALID_SERVICEID;
                        break;
                    case ResultCodeLogin.LOGIN_FAIL_INVALID_USERTYPR:
                        loginFailReasonCode = LoginFailReason.LOGIN_FAIL_INVALID_USERTYPE;
                        break;
                    case ResultCodeLogin.LOGIN_FAIL_INVALID_USERID:
                        loginFailReasonCode = LoginFailReason.LOGIN_FAIL_INVALID_USERID;
                        break;
                    case ResultCodeLogin.LOGIN_FAIL_INVALID_SUBID:
                        loginFailReasonCode = LoginFailReason.LOGIN_FAIL_INVALID_SUB_ID;
                        break;
                    case ResultCodeLogin.LOGIN_FAIL_INVALID_CHANNELID:
                        loginFailReasonCode = LoginFailReason.LOGIN_FAIL_INVALID_CHANNEL_ID;
                        break;
                    case ResultCodeLogin.LOGIN_FAIL_LOGINED_OTHER_SERVICE:
                        loginFailReasonCode = LoginFailReason.LOGIN_FAIL_LOGINED_OTHER_SERVICE;
                        break;
                    case ResultCodeLogin.LOGIN_FAIL_LOGINED_OTHER_CHANNEL:
                        loginFailReasonCode = LoginFailReason.LOGIN_FAIL_LOGINED_OTHER_CHANNEL;
                        break;
                    case ResultCodeLogin.LOGIN_FAIL_LOGINED_OTHER_USERTYPE:
                        loginFailReasonCode = LoginFailReason.LOGIN_FAIL_LOGINED_OTHER_USER_TYPE;
                        break;
                    case ResultCodeLogin.LOGIN_FAIL_LOGINED_OTHER_DEVICE:
                        loginFailReasonCode = LoginFailReason.LOGIN_FAIL_LOGINED_OTHER_DEVICE;
                        break;
                    default:
                        loginFailReasonCode = LoginFailReason.UNKNOWN_ERROR;
                        break;
                }
            }
        }

        /// <summary>
        /// Outcome of Logout. logoutFailReasonCode is null on success, and logoutResult can also be
        /// null then, when no logged-in user needed a server logout.
        /// </summary>
        public sealed class LogoutResult
        {
            public readonly ErrorResult<ResultCodeLogout, Defines.LogoutResult>? logoutResult;

            public readonly LogoutFailReason? logoutFailReasonCode;

            internal LogoutResult(ErrorResult<ResultCodeLogout, Defines.LogoutResult>? logoutResult, LogoutFailReason? logoutFailReasonCode)
            {
                this.logoutResult = logoutResult;
                this.logoutFailReasonCode = logoutFailReasonCode;
            }

            /// <summary>
            /// Guard rejections carry only the reason.
            /// </summary>
            internal LogoutResult(LogoutFailReason logoutFailReason) : this(null, logoutFailReason)
            {
            }

            /// <summary>
            /// Used when the server rejects the logout; listed codes map by name and any other
            /// becomes UNKNOWN_ERROR.
            /// </summary>
            internal LogoutResult(ErrorResult<ResultCodeLogout, Defines.LogoutResult> logoutResult) : this(logoutResult, null)
            {
                switch (logoutResult.ErrorCode)
                {
                    case ResultCodeLogout.LOGOUT_FAIL_TIMEOUT:
                        logoutFailReasonCode = LogoutFailReason.LOGOUT_FAIL_TIMEOUT;
                        break;
                    case ResultCodeLogout.LOGOUT_FAIL_PARSE_ERROR:
                        logoutFailReasonCode = LogoutFailReason.LOGOUT_FAIL_PARSE_ERROR;
                        break;
                    case ResultCodeLogout.LOGOUT_FAIL_SYSTEM_ERROR:
                        logoutFailReasonCode = LogoutFailReason.LOGOUT_FAIL_SYSTEM_ERROR;
                        break;
                    case ResultCodeLogout.LOGOUT_FAIL_CONTENT:
                        logoutFailReasonCode = LogoutFailReason.LOGOUT_FAIL_CONTENT;
                        break;
                    case ResultCodeLogout.LOGOUT_FAIL_INVALID_PROTOCOL:
                        logoutFailReasonCode = LogoutFailReason.LOGOUT_FAIL_INVALID_PROTOCOL;
                        break;
                    default:
                        logoutFailReasonCode = LogoutFailReason.UNKNOWN_ERROR;
                        break;
                }
            }
        }

        /// <summary>
        /// Connection, authentication and login settings are read when Login runs, so edits take
        /// effect on the next Login.
        /// </summary>
        [Header("Connect Configuration")]
        public string ip = "127.0.0.1";
        public int port = 18200;
        [Header("Authentication Configuration")]
        public string accountId = "test";
        public string deviceId = "test";
        public string password = "test";
        [Header("Login Configuration")]
        public string userType = "";
        public string channelId = "";
        public string serviceName = "";

        [Header("Pause Client Check")]
        public int pauseClientStateCheckTime = 10 * 60;

        [Header("Logger")]
        public LogLevel threshold = LogLevel.Debug;

        /// <summary>
        /// Fixed value passed to every GameAnvilUser this component creates.
        /// </summary>
        private readonly int subid = 1;

        private LoginState _state = LoginState.NOT_CONNECTED;
        [Space]
        public UnityEvent<LoginState, LoginState> onStateChange = new UnityEvent<LoginState, LoginState>();
        public UnityEvent<GameAnvilUserController> onUserCreatedSuccess = new UnityEvent<GameAnvilUserController>();
        public UnityEvent<Defines.LoginResult> onUserLoggedInSuccess = new UnityEvent<Defines.LoginResult>();

        /// <summary>
        /// Internal events for library components; onConnectorCreatedSuccess fires in Login before
        /// the connect attempt.
        /// </summary>
        internal UnityEvent<GameAnvilConnectorController> onConnectorCreatedSuccess = new UnityEvent<GameAnvilConnectorController>();
        internal UnityEvent<LoginState, LoginState> onStateChangeInternal = new UnityEvent<LoginState, LoginState>();
        internal UnityEvent<GameAnvilUserController> onUserCreatedSuccessInternal = new UnityEvent<GameAnvilUserController>();
        internal UnityEvent<Defines.LoginResult> onUserLoggedInSuccessInternal = new UnityEvent<Defines.LoginResult>();

        /// <summary>
        /// Both controllers are replaced on each Login and set to null by InternalLogout, so they
        /// can be null between sessions.
        /// </summary>
        internal GameAnvilConnectorController ConnectorController { get; set; }
        public GameAnvilUserController UserController { get; private set; }

        /// <summary>
        /// Set by the first manager to Awake and cleared in its OnDestroy.
        /// </summary>
        public static GameAnvilManager Instance { get; private set; }

        public LoginState State
        {
            get => _state;
            private set
            {
                // The events fire on every assignment, even when the value does not change. A full
                // logout from LOGIN_COMPLETE raises six events: LOGOUT_IN_PROGRESS,
                // LOGOUT_COMPLETE, DISCONNECT_IN_PROGRESS, DISCONNECT_COMPLETE, then NOT_CONNECTED
                // twice, the last with equal previous and new values.
                var prevState = _state;
                _state = value;

                onStateChangeInternal.Invoke(prevState, _state);
                onStateChange.Invoke(prevState, _state);
            }
        }

        /// <summary>
        /// True from CONNECT_IN_PROGRESS through LOGIN_IN_PROGRESS.
        /// </summary>
        public bool IsLoginInProgress => State > LoginState.NOT_CONNECTED && State < LoginState.LOGIN_COMPLETE;

        /// <summary>
        /// True for LOGOUT_IN_PROGRESS, LOGOUT_COMPLETE and DISCONNECT_IN_PROGRESS.
        /// DISCONNECT_COMPLETE counts as neither login nor logout in progress.
        /// </summary>
        public bool IsLogoutInProgress => State > LoginState.LOGIN_COMPLETE && State < LoginState.DISCONNECT_COMPLETE;

        void Awake()
        {
            // Keeps the first manager: a later one destroys its own GameObject, and that object's
            // OnDestroy returns early because Instance is not it.
            if (Instance != null)
            {
                GameAnvilLogger.Warn("Duplicated GameAnvil Manager. Destroy new one.");
                Destroy(gameObject);
                return;
            }

            Instance = this;
            // The session outlives scene loads.
            DontDestroyOnLoad(gameObject);

            GameAnvilLogger.Threshold = threshold;
            // Routes library log output to the Unity console. OnDestroy removes this handler.
            GameAnvilLogger.LogListener += Debug.Log;

            GameAnvilLogger.Debug("GameAnvil Manager created.");
        }

        public void Update()
        {
            GameAnvilLogger.Threshold = threshold;

            // Only a completed session is watched.
            if (State != LoginState.LOGIN_COMPLETE)
                return;

            // Logout passes its guards here. InternalLogout then skips the server logout because
            // IsLoggedIn is false, clears the user and sets DISCONNECT_IN_PROGRESS before awaiting
            // the disconnect, so later frames return early above.
            if (!UserController.IsLoggedIn)
            {
                Logout();   // async
            }
        }

        void OnDestroy()
        {
            // A duplicate destroyed in Awake must not tear down the active session or unhook the
            // log listener.
            if (Instance != this)
                return;

            // Sync objects are destroyed and synchronized, and their callbacks removed, before the
            // logout starts.
            if (SyncController.Instance != null)
            {
                SyncController.Instance.DestroyAllAndSynchronize();
                SyncController.Instance.RemoveCallbackListeners();
                GameAnvilLogger.Debug("GameAnvilConnector::OnDestroy() - removed callback listeners.");
            }

            // Not awaited. With a completed session the logout continues after this method returns
            // and after Instance is cleared. In any other state Logout returns a START_FAIL result
            // and nothing is disconnected here.
            Logout();   // async

            GameAnvilLogger.Debug("GameAnvilConnector Holder is destroyed.");
            GameAnvilLogger.LogListener -= Debug.Log;

            Instance = null;
        }

        void OnApplicationPause(bool pause)
        {
            // No connector exists before the first Login, so the null-conditional skips the call.
            if (pause)
                ConnectorController?.PauseClientStateCheck(pauseClientStateCheckTime);
            else
                ConnectorController?.ResumeClientStateCheck();
        }

        /// <summary>
        /// Exceptions from Connect, Authentication or the user login are rethrown after State is
        /// restored. Server-side rejections are returned as a LoginResult instead.
        /// </summary>
        public async Task<LoginResult> Login(Payload authenticatePayload = null, Payload loginPayload = null)
        {
            // Guard order is an existing session, then a login in progress, then a logout in
            // progress. In DISCONNECT_COMPLETE none of these match, so a new login starts.
            if (State == LoginState.LOGIN_COMPLETE)
                return new LoginResult(LoginFailReason.START_FAIL_ALREADY_LOGGED_IN);

            if (IsLoginInProgress)
                return new LoginResult(LoginFailReason.START_FAIL_LOGIN_IN_PROGRESS);

            if (IsLogoutInProgress)
                return new LoginResult(LoginFailReason.START_FAIL_LOGOUT_IN_PROGRESS);

            // A new connector and controller are created per attempt. The force-disconnect handler
            // attached here is removed in InternalLogout.
            var connector = new GameAnvilConnector();

            ConnectorController = new GameAnvilConnectorController(connector);
            ConnectorController.OnDisconnect += OnForceDisconnect;

            // Listeners receive the controller before the connect attempt.
            onConnectorCreatedSuccess.Invoke(ConnectorController);

            State = LoginState.CONNECT_IN_PROGRESS;
            try
            {
                await ConnectorController.Connect(ip, port);
            }
            catch (Exception)
            {
                // A failed connect only resets State; CancelLogin is not called on this path.
                State = LoginState.NOT_CONNECTED;

                throw;
            }
            // CONNECT_COMPLETE and AUTHENTICATE_IN_PROGRESS are set back to back, so listeners see
            // both transitions.
            State = LoginState.CONNECT_COMPLETE;

            State = LoginState.AUTHENTICATE_IN_PROGRESS;
            ErrorResult<ResultCodeAuth, AuthenticationResult> authenticationResult;
            try
            {
                authenticationResult = await ConnectorController.Authentication(deviceId, accountId, password, authenticatePayload);
            }
            catch (Exception)
            {
                // CancelLogin disconnects through InternalLogout before the exception is rethrown.
                await CancelLogin();

                throw;
            }

            // Any code other than AUTH_SUCCESS is a rejection: the connection is torn down and the
            // LoginResult constructor maps the code to a reason.
            if (authenticationResult.ErrorCode != ResultCodeAuth.AUTH_SUCCESS)
            {
                await CancelLogin();

                return new LoginResult(authenticationResult);
            }
            State = LoginState.AUTHENTICATE_COMPLETE;

            State = LoginState.LOGIN_IN_PROGRESS;
            ErrorResult<ResultCodeLogin, Defines.LoginResult> loginResult;
            try
            {
                // The user shares the connector that was just authenticated, and the created
                // events fire before the login request is sent.
                var user = new GameAnvilUser(connector, serviceName, subid);
                UserController = new GameAnvilUserController(user);

                onUserCreatedSuccessInternal.Invoke(UserController);
                onUserCreatedSuccess.Invoke(UserController);

                loginResult = await UserController.Login(userType, channelId, loginPayload);
            }
            catch (Exception)
            {
                await CancelLogin();

                throw;
            }

            // On rejection, InternalLogout logs the user out only if the controller reports
            // IsLoggedIn, then clears it and disconnects.
            if (loginResult.ErrorCode != ResultCodeLogin.LOGIN_SUCCESS)
            {
                await CancelLogin();

                return new LoginResult(authenticationResult, loginResult);
            }
            // State reaches LOGIN_COMPLETE before the logged-in events fire, so a handler's call
            // to Logout passes its guards.
            State = LoginState.LOGIN_COMPLETE;

            onUserLoggedInSuccessInternal.Invoke(loginResult.Data);
            onUserLoggedInSuccess.Invoke(loginResult.Data);

            return new LoginResult(authenticationResult, loginResult, UserController, null);
        }

        /// <summary>
        /// Login's cleanup path. It bypasses Logout's guards, which would reject it while State
        /// still shows a login in progress.
        /// </summary>
        async Task CancelLogin()
        {
            await InternalLogout();
        }

        public async Task<LogoutResult> Logout(Payload logoutPayload = null)
        {
            // A logout or login in progress is rejected before the not-logged-in check.
            if (IsLogoutInProgress)
                return new LogoutResult(LogoutFailReason.START_FAIL_LOGOUT_IN_PROGRESS);

            if (IsLoginInProgress)
                return new LogoutResult(LogoutFailReason.START_FAIL_LOGIN_IN_PROGRESS);

            if (State != LoginState.LOGIN_COMPLETE)
                return new LogoutResult(LogoutFailReason.START_FAIL_NOT_LOGGED_IN);

            return await InternalLogout(logoutPayload);
        }

        /// <summary>
        /// Unwinds the session step by step and skips any step that is not set up. Connector and
        /// user references are always cleared, and the method ends in NOT_CONNECTED unless the
        /// server rejects the logout or the logout throws.
        /// </summary>
        async Task<LogoutResult> InternalLogout(Payload logoutPayload = null)
        {
            // Stays null unless a server logout is sent, so a successful result may carry no
            // server response.
            ErrorResult<ResultCodeLogout, Defines.LogoutResult>? logoutResult = null;

            if (ConnectorController != null)
            {
                // Each nested check skips a step that was never reached, which lets CancelLogin
                // call this at any point of a login.
                if (ConnectorController.IsConnected)
                {
                    if (UserController != null)
                    {
                        if (UserController.IsLoggedIn)
                        {
                            State = LoginState.LOGOUT_IN_PROGRESS;
                            try
                            {
                                logoutResult = await UserController.Logout(logoutPayload);
                            }
                            catch (Exception)
                            {
                                // A logout that throws leaves the session as it was, as a
                                // rejected one does below.
                                State = LoginState.LOGIN_COMPLETE;

                                throw;
                            }
                            // A rejected logout restores LOGIN_COMPLETE and keeps the user and
                            // connection, so Logout's guards accept another attempt.
                            if (logoutResult?.ErrorCode != ResultCodeLogout.LOGOUT_SUCCESS)
                            {
                                State = LoginState.LOGIN_COMPLETE;

                                return new LogoutResult(logoutResult.Value);
                            }
                            State = LoginState.LOGOUT_COMPLETE;
                        }

                        // Runs whether or not a server logout was needed.
                        UserController.Clear();
                        UserController = null;
                    }

                    State = LoginState.DISCONNECT_IN_PROGRESS;
                    try
                    {
                        // NotConnected is swallowed, so a connection that is already closed still
                        // moves on to NOT_CONNECTED.
                        await ConnectorController.Disconnect();
                    }
                    catch (NotConnected)
                    {
                    }
                    State = LoginState.DISCONNECT_COMPLETE;

                    State = LoginState.NOT_CONNECTED;
                }

                // Detached even when the connection is already closed, so the dropped controller
                // no longer changes State.
                ConnectorController.OnDisconnect -= OnForceDisconnect;
            }

            // Reached on every path that does not return or throw earlier, including when no
            // connector exists, so a repeated call just sets NOT_CONNECTED again.
            ConnectorController = null;
            UserController = null;

            State = LoginState.NOT_CONNECTED;

            return new LogoutResult(logoutResult, null);
        }

        void OnForceDisconnect(ResultCodeDisconnect resultCodeDisconnect, Payload payload)
        {
            // Only State changes here. ConnectorController and UserController keep their
            // references until InternalLogout clears them or Login replaces them.
            State = LoginState.NOT_CONNECTED;
        }
    }
}
