using System;
using System.Collections.Generic;
using GameAnvil.Connection.Command;
using GameAnvil.Connection.Interface;
using GameAnvil.Defines;
using GameAnvil.Exceptions;
using GameAnvil.Internal;
using GameAnvil.Socket;

namespace GameAnvil.Connection
{
    /// <summary>
    /// ConnectionAgent Implementation
    /// </summary>
    public sealed class ConnectionAgent : Agent 
	{
        /// <summary>
        /// Authentication information structure
        /// </summary>
        internal class AuthData
        {
            public string accountId;
            public string passwd;
            public string deviceId;

            internal AuthData()
            {
            }

            /// <summary>
            /// The three values are overwritten together; fields not passed in are never kept from
            /// an earlier call.
            /// </summary>
            public void Set(string accountId, string passwd, string deviceId)
            {
                this.accountId = accountId;
                this.passwd = passwd;
                this.deviceId = deviceId;
            }
        }

        /// <summary>
        /// delegator for connection
        /// </summary>
        public DelConnectionOnConnect onConnectListeners;
        /// <summary>
        /// delegator for authentication
        /// </summary>
        public DelConnectionOnAuthentication onAuthenticationListeners;
        /// <summary>
        /// delegator for channellist
        /// </summary>
        public DelConnectionOnChannelList onChannelListListeners;
        /// <summary>
        /// delegator for channelinfo
        /// </summary>
        public DelConnectionOnChannelInfo onChannelInfoListeners;
        /// <summary>
        /// delegator for all channelinfo
        /// </summary>
        public DelConnectionOnAllChannelInfo onAllChannelInfoListeners;
        /// <summary>
        /// delegator for channel user count
        /// </summary>
        public DelConnectionOnChannelCountInfo onChannelCountInfoListeners;
        /// <summary>
        /// delegator for all channel user count
        /// </summary>
        public DelConnectionOnAllChannelCountInfo onAllChannelCountInfoListeners;
        /// <summary>
        /// delegator for disconncet
        /// </summary>
        public DelConnectionOnDisconnect onDisconnectListeners;
        /// <summary>
        /// delegator for connection error default form
        /// </summary>
        [System.Obsolete("onErrorCommandListeners is obsolete and will be deprecated soon. Use ResultCode instead.")]
        public DelConnectionOnErrorCommand onErrorCommandListeners;
        /// <summary>
        /// delegator for connection error custom form
        /// </summary>
        [System.Obsolete("onErrorCustomCommandListeners is obsolete and will be deprecated soon. Use ResultCode instead.")]
        public DelConnectionOnErrorCustomCommand onErrorCustomCommandListeners;

        /// <summary>
        /// internal delegator for connection
        /// </summary>
        internal InternalInterface.DelConnectionOnConnect onConnectInternalListeners;
        /// <summary>
        /// internal delegator for authentication
        /// </summary>
        internal InternalInterface.DelConnectionOnAuthentication onAuthenticationInternalListeners;
        /// <summary>
        /// internal delegator for channellist
        /// </summary>
        internal InternalInterface.DelConnectionOnChannelList onChannelListInternalListeners;
        /// <summary>
        /// internal delegator for channelinfo
        /// </summary>
        internal InternalInterface.DelConnectionOnChannelInfo onChannelInfoInternalListeners;
        /// <summary>
        /// internal delegator for all channelinfo
        /// </summary>
        internal InternalInterface.DelConnectionOnAllChannelInfo onAllChannelInfoInternalListeners;
        /// <summary>
        /// internal delegator for channel user count
        /// </summary>
        internal InternalInterface.DelConnectionOnChannelCountInfo onChannelCountInfoInternalListeners;
        /// <summary>
        /// internal delegator for all channel user count
        /// </summary>
        internal InternalInterface.DelConnectionOnAllChannelCountInfo onAllChannelCountInfoInternalListeners;
        /// <summary>
        /// internal delegator for disconncet
        /// </summary>
        internal InternalInterface.DelConnectionOnDisconnect onDisconnectInternalListeners;
        /// <summary>
        /// internal delegator for connection error default form
        /// </summary>
		internal InternalInterface.DelConnectionOnErrorCommand onErrorCommandInternalListeners;
        /// <summary>
        /// internal delegator for connection error custom form
        /// </summary>
        internal InternalInterface.DelConnectionOnErrorCustomCommand onErrorCustomCommandInternalListeners;
        

        /// <summary>
        /// Authentication state
        /// </summary>
        private bool Authenticated = false;
        /// <summary>
        /// Connected user authentication information
        /// </summary> 
        internal readonly AuthData authData = new AuthData();

        /// <summary>
        /// IConnectionListener container for user
        /// </summary> 
        private List<IConnectionListener> listeners = new List<IConnectionListener>();
        /// <summary>
        /// IConnectionNotificationListener container for user
        /// </summary> 
        private List<IConnectionNotificationListener> notificationListeners = new List<IConnectionNotificationListener>();
        /// <summary>
        /// IConnectionOnErrorCommand container for user
        /// </summary> 
        private List<IConnectionOnErrorCommand> errorCommandListeners = new List<IConnectionOnErrorCommand>();
        /// <summary>
        /// IConnectionOnErrorCustomCommand container for user
        /// </summary> 
        private List<IConnectionOnErrorCustomCommand> errorCustomCommandListeners = new List<IConnectionOnErrorCustomCommand>();

        /// <summary>
        /// IConnectionListener container for internal use
        /// </summary> 
        private List<InternalInterface.IConnectionListener> internalListeners = new List<InternalInterface.IConnectionListener>();
        /// <summary>
        /// IConnectionNotificationListener container for internal use
        /// </summary> 
        private List<InternalInterface.IConnectionNotificationListener> internalNotificationListeners = new List<InternalInterface.IConnectionNotificationListener>();
        /// <summary>
        /// IConnectionOnErrorCommand container for internal use
        /// </summary> 
        private List<InternalInterface.IConnectionOnErrorCommand> internalErrorCommandListeners = new List<InternalInterface.IConnectionOnErrorCommand>();
        /// <summary>
        /// IConnectionOnErrorCustomCommand container for internal use
        /// </summary> 
        private List<InternalInterface.IConnectionOnErrorCustomCommand> internalErrorCustomCommandListeners = new List<InternalInterface.IConnectionOnErrorCustomCommand>();

        /// <summary>
		/// Constructor for internal use.
		/// </summary>
		/// <param name="core">GameAnvil.Internal.Core object.</param>
		internal ConnectionAgent(Core core) : base(core)
		{
            // Handlers must be registered before any public method runs, because every request
            // method fetches its handler by type through GetCommandHandler.
            InitCommandListeners();
            // The agent starts with an empty service name.
            SetServiceName(string.Empty);
		}

        /// <summary>
        /// Initalize command listeners.
        /// </summary> 
        internal void InitCommandListeners()
        {
            // Each handler type is registered once, keyed by its type.
            // RemoveAllConnectionListeners calls this method again, so it has to be repeatable
            // after RemoveAllCommandListeners has cleared the handlers.
            AddCommandHandler<ConnectHandler>(new ConnectHandler(core, this));
            AddCommandHandler<AuthenticationHandler>(new AuthenticationHandler(core, this));
            AddCommandHandler<GetChannelListHandler>(new GetChannelListHandler(core, this));
            AddCommandHandler<GetChannelInfoHandler>(new GetChannelInfoHandler(core, this));
            AddCommandHandler<GetAllChannelInfoHandler>(new GetAllChannelInfoHandler(core, this));
            AddCommandHandler<GetChannelCountInfoHandler>(new GetChannelCountInfoHandler(core, this));
            AddCommandHandler<GetAllChannelCountInfoHandler>(new GetAllChannelCountInfoHandler(core, this));
            AddCommandHandler<PingPongHandler>(new PingPongHandler(core, this));
            AddCommandHandler<InternalSocketCloseHandler>(new InternalSocketCloseHandler(core, this));
            AddCommandHandler<ForceCloseConnectionHandler>(new ForceCloseConnectionHandler(core, this));
            AddCommandHandler<ForceCloseSessionHandler>(new ForceCloseSessionHandler(core, this));
            AddCommandHandler<PauseClientStateCheckHandler>(new PauseClientStateCheckHandler(core, this));
            AddCommandHandler<ResumeClientStateCheckHandler>(new ResumeClientStateCheckHandler(core, this));
        }

        /// <summary>
        /// Get Connection State
        /// </summary> 
        public bool IsConnected()
		{
            return core.communicator.IsConnected();
		}

        /// <summary>
        /// Set Authentication state
        /// </summary>
        /// <param name="authenticated">true(success), false(failed)</param> 
		internal void SetAuthenticated(bool authenticated)
        {
            // This flag alone gates Request, Send, the channel queries, and pausing or resuming
            // the client state check. It is not cleared here when the connection drops; a caller
            // has to set it.
            Authenticated = authenticated;
        }


        /// <summary>
        /// Get Authentication state
        /// </summary>
        public bool IsAuthenticated()
        {
			if (Authenticated == true)
            {
                return true;
            }
			return false;
        }

        /// <summary>
        /// Inserts a listener that generated a callback when connection-related commands are received.
        /// </summary>
        /// <param name="listener">Instance of IConnnectionListener type</param>
        public void AddConnectionListener(IConnectionListener listener)
        {
            if(null == listener)
            {
                return;
            }

            // Nothing prevents duplicates. Adding the same listener twice stores it twice and
            // subscribes its callbacks twice, so each event fires twice for it. One Remove call
            // then takes out one copy from the list and one from each delegate.
            listeners.Add(listener);
            onConnectListeners += listener.OnConnect;
            onAuthenticationListeners += listener.OnAuthentication;
            onChannelListListeners += listener.OnChannelList;
            onChannelInfoListeners += listener.OnChannelInfo;
            onAllChannelInfoListeners += listener.OnAllChannelInfo;
            onChannelCountInfoListeners += listener.OnChannelCountInfo;
            onAllChannelCountInfoListeners += listener.OnAllChannelCountInfo;
            onDisconnectListeners += listener.OnDisconnect;
			// One OnError is subscribed to both error delegates. Listeners that use the default
			// form and listeners that use the custom form are each reached through their own
			// delegate.
			onErrorCommandListeners += listener.OnError;
			onErrorCustomCommandListeners += listener.OnError;

            core.logger.Debug($"Added a connection listener to connection agent.");
        }

        /// <summary>
        /// (internal) Inserts a listener that generated a callback when connection-related commands are received.
        /// </summary>
        /// <param name="listener">Instance of IConnnectionListener type</param>
        internal void AddConnectionInternalListener(InternalInterface.IConnectionListener listener)
        {
            if (null == listener)
            {
                return;
            }

            internalListeners.Add(listener);
            onConnectInternalListeners += listener.OnConnect;
            onAuthenticationInternalListeners += listener.OnAuthentication;
            onChannelListInternalListeners += listener.OnChannelList;
            onChannelInfoInternalListeners += listener.OnChannelInfo;
            onAllChannelInfoInternalListeners += listener.OnAllChannelInfo;
            onChannelCountInfoInternalListeners += listener.OnChannelCountInfo;
            onAllChannelCountInfoInternalListeners += listener.OnAllChannelCountInfo;
            onDisconnectInternalListeners += listener.OnDisconnect;
            onErrorCommandInternalListeners += listener.OnError;
            onErrorCustomCommandInternalListeners += listener.OnError;
        }

        /// <summary>
        /// Inserts a listener that receives the disconnect notification information.
        /// </summary>
        /// <param name="listener">Instance of IConnectionNotificationListener type</param>
        public void AddConnectionNotificationListener(IConnectionNotificationListener listener)
        {
            if (null == listener)
            {
                return;
            }

            notificationListeners.Add(listener);
            // A notification listener only receives the disconnect event, and it shares that
            // delegate with the full connection listeners.
            onDisconnectListeners += listener.OnDisconnect;

            core.logger.Debug($"Added a connection notification listener to connection agent.");
        }

        /// <summary>
        /// (internal) Inserts a listener that receives the disconnect notification information.
        /// </summary>
        /// <param name="listener">Instance of IConnectionNotificationListener type</param>
        internal void AddConnectionInternalNotificationListener(InternalInterface.IConnectionNotificationListener listener)
        {
            if (null == listener)
            {
                return;
            }

            internalNotificationListeners.Add(listener);
            onDisconnectInternalListeners += listener.OnDisconnect;
        }

        /// <summary>
        /// Inserts a listener that receives the error notification with default form returned by the connection process.
        /// </summary>
        /// <param name="listener">Instance of IConnectionOnErrorCommand type</param>
        public void AddConnectionErrorListener(IConnectionOnErrorCommand listener)
        {
            if (null == listener)
            {
                return;
            }

            errorCommandListeners.Add(listener);
            onErrorCommandListeners += listener.OnError;

            core.logger.Debug($"Added a connection error listener to connection agent.");
        }

        /// <summary>
        /// (internal) Inserts a listener that receives the error notification with default form returned by the connection process.
        /// </summary>
        /// <param name="listener">Instance of IConnectionOnErrorCommand type</param>
        internal void AddConnectionInternalErrorListener(InternalInterface.IConnectionOnErrorCommand listener)
        {
            if (null == listener)
            {
                return;
            }

            internalErrorCommandListeners.Add(listener);
            onErrorCommandInternalListeners += listener.OnError;
        }

        /// <summary>
        /// Inserts a listener that receives the error notification with custom form returned by the connection process.
        /// </summary> 
		/// <param name="listener">Instance of IConnectionOnErrorCustomCommand type</param>
        public void AddConnectionErrorListener(IConnectionOnErrorCustomCommand listener)
        {
            if (null == listener)
            {
                return;
            }

            errorCustomCommandListeners.Add(listener);
            onErrorCustomCommandListeners += listener.OnError;

            core.logger.Debug($"Added a connection error custom listener to connection agent.");
        }

        /// <summary>
        /// (internal) Inserts a listener that receives the error notification with custom form returned by the connection process.
        /// </summary> 
        /// <param name="listener">Instance of IConnectionOnErrorCustomCommand type</param>
        internal void AddConnectionInternalErrorListener(InternalInterface.IConnectionOnErrorCustomCommand listener)
        {
            if (null == listener)
            {
                return;
            }

            internalErrorCustomCommandListeners.Add(listener);
            onErrorCustomCommandInternalListeners += listener.OnError;
        }

        /// <summary>
        /// Returns whether the listener is registered.
        /// </summary> 
		/// <param name="listener">Instance of IConnectionListener type</param>
        public bool ContainsConnectionListener(IConnectionListener listener)
        {
            if(null == listener)
            {
                return false;
            }

            // Contains checks the list, not the delegates, so the result follows the Add and
            // Remove calls on the list.
            return listeners.Contains(listener);
        }

        /// <summary>
        /// (internal) Returns whether the listener is registered.
        /// </summary> 
        /// <param name="listener">Instance of IConnectionListener type</param>
        internal bool ContainsConnectionInternalListener(InternalInterface.IConnectionListener listener)
        {
            if (null == listener)
            {
                return false;
            }

            return internalListeners.Contains(listener);
        }

        /// <summary>
        /// Returns whether the notification listener is registered.
        /// </summary> 
        /// <param name="listener">Instance of IConnectionNotificationListener type</param>
        public bool ContainsConnectionNotificationListener(IConnectionNotificationListener listener)
        {
            if (null == listener)
            {
                return false;
            }

            return notificationListeners.Contains(listener);
        }

        /// <summary>
        /// (internal) Returns whether the notification listener is registered.
        /// </summary> 
        /// <param name="listener">Instance of IConnectionNotificationListener type</param>
        internal bool ContainsConnectionInternalNotificationListener(InternalInterface.IConnectionNotificationListener listener)
        {
            if (null == listener)
            {
                return false;
            }

            return internalNotificationListeners.Contains(listener);
        }

        /// <summary>
        /// Returns whether the error notification listener is registered.
        /// </summary> 
        /// <param name="listener">Instance of IConnectionOnErrorCommand type</param>
        public bool ContainsConnectionErrorListener(IConnectionOnErrorCommand listener)
        {
            if (null == listener)
            {
                return false;
            }

            return errorCommandListeners.Contains(listener);
        }

        /// <summary>
        /// (internal) Returns whether the error notification listener is registered.
        /// </summary> 
        /// <param name="listener">Instance of IConnectionOnErrorCommand type</param>
        internal bool ContainsConnectionInternalErrorListener(InternalInterface.IConnectionOnErrorCommand listener)
        {
            if (null == listener)
            {
                return false;
            }

            return internalErrorCommandListeners.Contains(listener);
        }

        /// <summary>
        /// Returns whether the error notification with custom form listener is registered.
        /// </summary> 
        /// <param name="listener">Instance of IConnectionOnErrorCustomCommand type</param>
        public bool ContainsConnectionErrorListener(IConnectionOnErrorCustomCommand listener)
        {
            if (null == listener)
            {
                return false;
            }

            return errorCustomCommandListeners.Contains(listener);
        }

        /// <summary>
        /// (internal) Returns whether the error notification with custom form listener is registered.
        /// </summary> 
        /// <param name="listener">Instance of IConnectionOnErrorCustomCommand type</param>
        internal bool ContainsConnectionInternalErrorListener(InternalInterface.IConnectionOnErrorCustomCommand listener)
        {
            if (null == listener)
            {
                return false;
            }

            return internalErrorCustomCommandListeners.Contains(listener);
        }

        /// <summary>
        /// Removes the registered connection commands listener.
        /// </summary> 
        /// <param name="listener">Instance of IConnectionListener type</param>
        public void RemoveConnectionListener(IConnectionListener listener)
        {
            if (null == listener)
            {
                return;
            }

            // Removing a listener that was never added is harmless: List.Remove returns false, and
            // unsubscribing a delegate that is not present leaves the delegate unchanged.
            listeners.Remove(listener);
            onConnectListeners -= listener.OnConnect;
            onAuthenticationListeners -= listener.OnAuthentication;
            onChannelListListeners -= listener.OnChannelList;
            onChannelInfoListeners -= listener.OnChannelInfo;
            onAllChannelInfoListeners -= listener.OnAllChannelInfo;
            onChannelCountInfoListeners -= listener.OnChannelCountInfo;
            onAllChannelCountInfoListeners -= listener.OnAllChannelCountInfo;
            onDisconnectListeners -= listener.OnDisconnect;
            onErrorCommandListeners -= listener.OnError;
            onErrorCustomCommandListeners -= listener.OnError;

            core.logger.Debug($"Removed connection listener from connection agent.");
        }

        /// <summary>
        /// (internal) Removes the registered connection commands listener.
        /// </summary> 
        /// <param name="listener">Instance of IConnectionListener type</param>
        internal void RemoveConnectionInternalListener(InternalInterface.IConnectionListener listener)
        {
            if (null == listener)
            {
                return;
            }

            internalListeners.Remove(listener);
            onConnectInternalListeners -= listener.OnConnect;
            onAuthenticationInternalListeners -= listener.OnAuthentication;
            onChannelListInternalListeners -= listener.OnChannelList;
            onChannelInfoInternalListeners -= listener.OnChannelInfo;
            onAllChannelInfoInternalListeners -= listener.OnAllChannelInfo;
            onChannelCountInfoInternalListeners -= listener.OnChannelCountInfo;
            onAllChannelCountInfoInternalListeners -= listener.OnAllChannelCountInfo;
            onDisconnectInternalListeners -= listener.OnDisconnect;
            onErrorCommandInternalListeners -= listener.OnError;
            onErrorCustomCommandInternalListeners -= listener.OnError;
        }

        /// <summary>
        /// Removes the registered notification listener.
        /// </summary> 
        /// <param name="listener">Instance of IConnectionNotificationListener type</param>
        public void RemoveConnectionNotificationListener(IConnectionNotificationListener listener)
        {
            if (null == listener)
            {
                return;
            }

            notificationListeners.Remove(listener);
            onDisconnectListeners -= listener.OnDisconnect;

            core.logger.Debug($"Removed connection notification listener from connection agent.");
        }

        /// <summary>
        /// (internal) Removes the registered notification listener.
        /// </summary> 
        /// <param name="listener">Instance of IConnectionNotificationListener type</param>
        internal void RemoveConnectionInternalNotificationListener(InternalInterface.IConnectionNotificationListener listener)
        {
            if (null == listener)
            {
                return;
            }

            internalNotificationListeners.Remove(listener);
            onDisconnectInternalListeners -= listener.OnDisconnect;
        }

        /// <summary>
        /// Removes the registered connection error listener.
        /// </summary> 
        /// <param name="listener">Instance of IConnectionOnErrorCommand type</param>
        public void RemoveConnectionErrorListener(IConnectionOnErrorCommand listener)
        {
            if (null == listener)
            {
                return;
            }

            errorCommandListeners.Remove(listener);
            onErrorCommandListeners -= listener.OnError;

            core.logger.Debug($"Removed connection error listener from connection agent.");
        }

        /// <summary>
        /// (internal) Removes the registered connection error listener.
        /// </summary> 
        /// <param name="listener">Instance of IConnectionOnErrorCommand type</param>
        internal void RemoveConnectionInternalErrorListener(InternalInterface.IConnectionOnErrorCommand listener)
        {
            if (null == listener)
            {
                return;
            }

            internalErrorCommandListeners.Remove(listener);
            onErrorCommandInternalListeners -= listener.OnError;
        }

        /// <summary>
        /// Removes the registered error with custom form listener.
        /// </summary> 
        /// <param name="listener">Instance of IConnectionOnErrorCustomCommand type</param>
        public void RemoveConnectionErrorListener(IConnectionOnErrorCustomCommand listener)
        {
            if (null == listener)
            {
                return;
            }

            errorCustomCommandListeners.Remove(listener);
            onErrorCustomCommandListeners -= listener.OnError;

            core.logger.Debug($"Removed connection error custom command listener from connection agent.");
        }

        /// <summary>
        /// (internal) Removes the registered error with custom form listener.
        /// </summary> 
        /// <param name="listener">Instance of IConnectionOnErrorCustomCommand type</param>
        internal void RemoveConnectionInternalErrorListener(InternalInterface.IConnectionOnErrorCustomCommand listener)
        {
            if (null == listener)
            {
                return;
            }

            internalErrorCustomCommandListeners.Remove(listener);
            onErrorCustomCommandInternalListeners -= listener.OnError;
        }

        /// <summary>
        /// Removes all registered command listeners.
        /// </summary> 
        /// <param name="removeConnectionListeners">Whether to remove all registered connection command listeners</param>
        public void RemoveAllListeners(bool removeConnectionListeners = true)
        {
            // Message listeners are always removed here. Connection listeners are removed only
            // when the flag is true, which is the default.
            RemoveAllMessageListeners();

            if (removeConnectionListeners)
            {
                RemoveAllConnectionListeners();
            }
        }

        /// <summary>
        /// Removes all registered connection command listeners.
        /// </summary> 
        public void RemoveAllConnectionListeners()
        {
            // The base command listeners are cleared before the user delegates are nulled.
            // InitCommandListeners then rebuilds the handlers at the end; without that call, every
            // GetCommandHandler lookup below would find nothing after this method runs.
            RemoveAllCommandListeners();
            listeners.Clear();
            notificationListeners.Clear();
            errorCommandListeners.Clear();
            errorCustomCommandListeners.Clear();
            onConnectListeners = null;
            onAuthenticationListeners = null;
            onChannelListListeners = null;
            onChannelInfoListeners = null;
            onAllChannelInfoListeners = null;
            onChannelCountInfoListeners = null;
            onAllChannelCountInfoListeners = null;
            onDisconnectListeners = null;
            onErrorCommandListeners = null;
            onErrorCustomCommandListeners = null;
            core.logger.Debug($"Removed all connection listeners from connection agent.");

            // reset command listeners
            InitCommandListeners();
        }

        /// <summary>
        /// (internal) Removes all registered connection command listeners.
        /// </summary> 
        internal void RemoveAllInternalConnectionListeners()
        {
            // Only internal listeners are cleared. The command handlers are neither reset nor
            // rebuilt, unlike RemoveAllConnectionListeners.
            internalListeners.Clear();
            internalNotificationListeners.Clear();
            internalErrorCommandListeners.Clear();
            internalErrorCustomCommandListeners.Clear();
            onConnectInternalListeners = null;
            onAuthenticationInternalListeners = null;
            onChannelListInternalListeners = null;
            onChannelInfoInternalListeners = null;
            onAllChannelInfoInternalListeners = null;
            onChannelCountInfoInternalListeners = null;
            onAllChannelCountInfoInternalListeners = null;
            onDisconnectInternalListeners = null;
            onErrorCommandInternalListeners = null;
            onErrorCustomCommandInternalListeners = null;
        }

        /// <summary>
        /// (internal) Check whether the connection is connected. If it is not, throw NotConnected. 
        /// </summary> 
        /// <param name="apiName">Name of api to be used for later exception handling.</param>
        internal void CheckConnected(string apiName)
        {
            if (IsConnected() == false)
            {
                // apiName appears only in the exception message, to identify which call was made
                // too early.
                throw new NotConnected($"Connection agent not connected. Connect before calling method.(apiName={apiName})");
            }
        }

        /// <summary>
        /// (internal) Check whether the connection is authenticated. If it is not, throw NotAuthenticated. 
        /// </summary> 
        /// <param name="apiName">Name of api to be used for later exception handling.</param>
        internal void CheckAuthenticated(string apiName)
        {
            CheckConnected(apiName);

            if (IsAuthenticated() == false)
            {
                throw new NotAuthenticated($"Connection agent not authenticated. Authenticate before calling method.(apiName={apiName})");
            }
        }

        /// <summary>
        /// Attempt to connect to the server.
        /// </summary> 
        /// <param name="ip">IP of the server to connect to</param>
        /// <param name="port">Port of the server to connect to</param>
        public void Connect(string ip, int port)
        {
            Connect(ip, port, null, null);
        }

        /// <summary>
        /// Attempt to connect to the server.
        /// </summary> 
        /// <param name="ip">IP of the server to connect to</param>
        /// <param name="port">Port of the server to connect to</param>
        /// <param name="socket">ISocket Instance</param>
        public void Connect(string ip, int port, ISocket socket)
        {
            Connect(ip, port, socket, null);
        }

        /// <summary>
        /// Attempt to connect to the server.
        /// </summary> 
        /// <param name="ip">IP of the server to connect to</param>
        /// <param name="port">Port of the server to connect to</param>
        /// <param name="onConnect">Callback function that will be invoked when the server is connected.</param>
        public void Connect(string ip, int port, DelConnectionOnConnect onConnect)
        {
            Connect(ip, port, null, onConnect);
        }

        /// <summary>
        /// Attempt to connect to the server.
        /// </summary> 
        /// <param name="ip">IP of the server to connect to</param>
        /// <param name="port">Port of the server to connect to</param>
        /// <param name="socket">ISocket Instance</param>
        /// <param name="onConnect">Callback function that will be invoked when the server is connected.</param>
        public bool Connect(string ip, int port, ISocket socket, DelConnectionOnConnect onConnect)
        {
            // default config, PING-PONG communication is standard-compliant
            if (core.config.packetTimeout == 0)
            {
                core.communicator.SetNoTimeout(true);
                core.logger.Warn($"If the config.packetTimeout value is 0, the timeout check is not performed.");
            }
            else
            {
                core.communicator.SetNoTimeout(false);
            }

            // Only this four-argument overload returns the handler's result. The three shorter
            // overloads discard it and return void.
            return GetCommandHandler<ConnectHandler>().Connect(ip, port, socket, onConnect);
        }

        /// <summary>
        /// Requests user authentication from the server.
        /// </summary> 
        /// <param name="deviceId">Device ID</param>
        /// <param name="accountId">ID of account to authenticate</param>
        /// <param name="passwd">password of account to authenticate</param>
        public void Authenticate(string deviceId, string accountId, string passwd)
        {
            Authenticate(deviceId, accountId, passwd, null, null);
        }

        /// <summary>
        /// Requests user authentication from the server.
        /// </summary> 
        /// <param name="deviceId">Device ID</param>
        /// <param name="accountId">ID of account to authenticate</param>
        /// <param name="passwd">password of account to authenticate</param>
        /// <param name="Payload">user-defined Payload (optional)</param>
        public void Authenticate(string deviceId, string accountId, string passwd, Payload Payload)
        {
            Authenticate(deviceId, accountId, passwd, Payload, null);
        }

        /// <summary>
        /// Requests user authentication from the server.
        /// </summary> 
        /// <param name="deviceId">Device ID</param>
        /// <param name="accountId">ID of account to authenticate</param>
        /// <param name="passwd">password of account to authenticate</param>
        /// <param name="onAuthentication">Callback function that will be invoked when authentication is completed.</param>
        public void Authenticate(string deviceId, string accountId, string passwd, DelConnectionOnAuthentication onAuthentication)
        {
            Authenticate(deviceId, accountId, passwd, null, onAuthentication);
        }

        /// <summary>
        /// Requests user authentication from the server.
        /// </summary> 
        /// <param name="deviceId">Device ID</param>
        /// <param name="accountId">ID of account to authenticate</param>
        /// <param name="passwd">password of account to authenticate</param>
        /// <param name="payload">user-defined Payload (optional)</param>
        /// <param name="onAuthentication">Callback function that will be invoked when authentication is completed.</param>
        public void Authenticate(string deviceId, string accountId, string passwd, Payload payload, DelConnectionOnAuthentication onAuthentication)
        {
            // Authentication needs only a live connection, not a prior authentication, because
            // this call is what grants authentication.
            CheckConnected("Authenticate");
            GetCommandHandler<AuthenticationHandler>().Authentication(deviceId, accountId, passwd, payload, onAuthentication);
        }

        /// <summary>
        /// Request a list of channels provided by the service. 
        /// </summary> 
        /// <param name="serviceName">Name of target service</param>
        public void GetChannelList(string serviceName)
        {
            GetChannelList(serviceName, null);
        }

        /// <summary>
        /// Request a list of channels provided by the service. 
        /// </summary> 
        /// <param name="serviceName">Name of target service</param>
        /// <param name="onChannelList">Callback function that will be invoked when channel list are completed.</param>
        public void GetChannelList(string serviceName, DelConnectionOnChannelList onChannelList)
        {
            // Channel queries need both a connection and authentication. CheckAuthenticated throws
            // NotConnected before it ever checks for NotAuthenticated.
            CheckAuthenticated("GetChannelList");
            GetCommandHandler<GetChannelListHandler>().GetChannelList(serviceName, onChannelList);
        }

        /// <summary>
        /// Request the meta information of the channel provided by the service. 
        /// </summary> 
        /// <param name="serviceName">Name of target service</param>
        /// <param name="channelId">ID of target channel</param>
        public void GetChannelInfo(string serviceName, string channelId)
        {
            GetChannelInfo(serviceName, channelId, null);
        }

        /// <summary>
        /// Request the meta information of the channel provided by the service. 
        /// </summary> 
        /// <param name="serviceName">Name of target service</param>
        /// <param name="channelId">ID of target channel</param>
        /// <param name="onChannelInfo">Callback function that will be invoked when channel info are completed.</param>
        public void GetChannelInfo(string serviceName, string channelId, DelConnectionOnChannelInfo onChannelInfo)
        {
            CheckAuthenticated("GetChannelInfo");
            GetCommandHandler<GetChannelInfoHandler>().GetChannelInfo(serviceName, channelId, onChannelInfo);
        }

        /// <summary>
        /// Request all channel meta information provided by the service. 
        /// </summary> 
        /// <param name="serviceName">Name of target service</param>
        public void GetAllChannelInfo(string serviceName)
        {
            GetAllChannelInfo(serviceName, null);
        }

        /// <summary>
        /// Request all channel meta information provided by the service. 
        /// </summary> 
        /// <param name="serviceName">Name of target service</param>
        /// <param name="onAllChannelInfo">Callback function that will be invoked when all channel info are completed.</param>
        public void GetAllChannelInfo(string serviceName, DelConnectionOnAllChannelInfo onAllChannelInfo)
        {
            CheckAuthenticated("GetAllChannelInfo");
            GetCommandHandler<GetAllChannelInfoHandler>().GetAllChannelInfo(serviceName, onAllChannelInfo);
        }

        /// <summary>
        /// Request channel user count information provided by the service. 
        /// </summary> 
        /// <param name="serviceName">Name of target service</param>
        /// <param name="channelId">ID of target channel</param>
        public void GetChannelCountInfo(string serviceName, string channelId)
        {
            GetChannelCountInfo(serviceName, channelId, null);
        }

        /// <summary>
        /// Request channel user count information provided by the service. 
        /// </summary> 
        /// <param name="serviceName">Name of target service</param>
        /// <param name="channelId">ID of target channel</param>
        /// <param name="onChannelCountInfo">Callback function that will be invoked when channel count info are completed.</param>
        public void GetChannelCountInfo(string serviceName, string channelId, DelConnectionOnChannelCountInfo onChannelCountInfo)
        {
            CheckAuthenticated("GetChannelCountInfo");
            GetCommandHandler<GetChannelCountInfoHandler>().GetChannelCountInfo(serviceName, channelId, onChannelCountInfo);
        }

        /// <summary>
        /// Request all channel user count information provided by the service. 
        /// </summary> 
        /// <param name="serviceName">Name of target service</param>
        public void GetAllChannelCountInfo(string serviceName)
        {
            GetAllChannelCountInfo(serviceName, null);
        }

        /// <summary>
        /// Request all channel user count information provided by the service. 
        /// </summary> 
        /// <param name="serviceName">Name of target service</param>
        /// <param name="onAllChannelCountInfo">Callback function that will be invoked when all channel count info are completed.</param>
        public void GetAllChannelCountInfo(string serviceName, DelConnectionOnAllChannelCountInfo onAllChannelCountInfo)
        {
            CheckAuthenticated("GetAllChannelCountInfo");
            GetCommandHandler<GetAllChannelCountInfoHandler>().GetAllChannelCountInfo(serviceName, onAllChannelCountInfo);
        }

        /// <summary>
        /// (internal) On Connection PING-PONG
        /// </summary> 
        internal void Ping()
        {
            GetCommandHandler<PingPongHandler>().Ping();
        }

        /// <summary>
        /// (internal) Processing when the disconnect command is received from the server.
        /// </summary> 
        internal void InternalSocketClose(int connectSeq, ResultCodeDisconnect result)
        {
            GetCommandHandler<InternalSocketCloseHandler>().InternalSocketClose(connectSeq, result);
        }

        /// <summary>
        /// Basically, the SDK checks the pingtimeout based on the server-specified method to detect server-side connection errors. In cases where no packet is sent for a long time due to loading or some condition, the SDK receives a pingtimeout notification from the server when it tries to communicate with the server after some time has elapsed. The PauseClientStateCheck API is provided for the purpose of preventing this. When you call this API, you must also call the ResumeClientStateCheck API to prevent erroneous behavior.
        /// </summary> 
        /// <param name="pauseTime">Pausetime (seconds)</param>
        public void PauseClientStateCheck(int pauseTime)
        {
            // Pause and resume are silently ignored before authentication; unlike the request
            // methods, they do not throw. A pause should be paired with a later
            // ResumeClientStateCheck.
            if (IsAuthenticated() == false)
            {
                return;
            }

            // pauseTime is in seconds. No range check is made here; the value is passed to the
            // handler as is.
            GetCommandHandler<PauseClientStateCheckHandler>().PauseClientStateCheck(pauseTime);
        }

        /// <summary>
        /// Basically, the SDK checks the pingtimeout based on the server-specified method to detect server-side connection errors. In cases where no packet is sent for a long time due to loading or some condition, the SDK receives a pingtimeout notification from the server when it tries to communicate with the server after some time has elapsed. The PauseClientStateCheck API is provided for the purpose of preventing this. When called, the SDK performs the pingtimeout check again.
        /// </summary> 
        public void ResumeClientStateCheck()
        {
            if (IsAuthenticated() == false)
            {
                return;
            }

            GetCommandHandler<ResumeClientStateCheckHandler>().ResumeClientStateCheck();
        }

        /// <summary>
        /// Return the state of pingtimeout check
        /// </summary> 
        public bool IsClientStateCheckPaused()
        {
            // This reads the communicator's state directly, so it reflects the actual timeout
            // state even when a pause or resume call was skipped for lack of authentication.
            return core.communicator.isPacketTimeoutPaused();
        }

        /// <summary>
        /// Requests to suspend the game session.
        /// </summary> 
        public void Disconnect()
        {
            Disconnect(null);
        }

        /// <summary>
        /// Requests to suspend the game session.
        /// </summary> 
        /// <param name="onDisconnect">Callback function that will be invoked when disconnect are completed.</param>
        public void Disconnect(DelOnDisconnect onDisconnect)
        {
            // Disconnect throws NotConnected when there is no connection, so it cannot be used to
            // clean up an agent that is already closed.
            CheckConnected("Disconnect");
            // A client-initiated close goes through the same handler that processes
            // server-initiated closes in InternalSocketClose.
            GetCommandHandler<InternalSocketCloseHandler>().SocketClose(onDisconnect);
        }

        /// <summary>
        /// Request packet processing. 
        /// </summary> 
        /// <param name="packet">Client to server packet</param>
        public override void Request(Packet packet)
        {
            // Every user packet is refused until authentication succeeds. The API name passed to
            // the check includes the message name, so the exception text identifies the packet
            // that was rejected.
            CheckAuthenticated($"Request, packet.messageName={PacketHelper.GetMessageName(packet)}");
            base.Request(packet);
        }

        /// <summary>
        /// Request packetList processing. *works in batch.
        /// </summary> 
        /// <param name="packetList">Client to server packetlist</param>
        public override void Request(List<Packet> packetList)
        {
            // packetList.Count is read before the check runs, so a null list throws
            // NullReferenceException instead of NotConnected or NotAuthenticated.
            CheckAuthenticated($"Request, packetList.count={packetList.Count}");
            base.Request(packetList);
        }

        /// <summary>
        /// Request packet but do not wait for a response from the server. 
        /// </summary> 
        /// <param name="packet">Client to server packet</param>
        public override void Send(Packet packet)
        {
            CheckAuthenticated($"Send, packet.messageName={PacketHelper.GetMessageName(packet)}");
            base.Send(packet);
        }

        /// <summary>
        /// Request packetlist but do not wait for a response from the server. *works in batch.
        /// </summary> 
        /// <param name="packetList">Client to server packetlist</param>
        public override void Send(List<Packet> packetList)
        {
            // packetList.Count is read before the check runs, so a null list throws
            // NullReferenceException instead of NotConnected or NotAuthenticated.
            CheckAuthenticated($"Send, packetList.count={packetList.Count}");
            base.Send(packetList);
        }

        /// <summary>
        /// (internal) Process if custom error is received. 
        /// </summary> 
        /// <param name="msgName">MessageName caught</param>
        /// <param name="errorCode">Result info</param>
        internal override void OnCustomError(string msgName, ErrorCode errorCode)
        {
            // Internal listeners always run before user listeners, and they run even when no user
            // listener exists. The "ignored" error is logged only when the user delegate is null,
            // so an error seen only by internal listeners is still reported as ignored.
            if (onErrorCustomCommandInternalListeners != null)
            {
                onErrorCustomCommandInternalListeners(this, errorCode, msgName);
            }

            // The user delegate combines listeners added through AddConnectionListener and through
            // AddConnectionErrorListener, so one registered listener object can be called once per
            // registration path.
            if (onErrorCustomCommandListeners != null)
            {
                onErrorCustomCommandListeners(this, errorCode, msgName);
            }
            else
            {
                core.logger.Error($"No error listener for msg {msgName}. error is ignored.");
            }
        }

        /// <summary>
        /// LoginedUserInfo for internal
        /// </summary> 
        public sealed class LoginedUserInfo
        {
            /// <summary>
            /// A plain holder with no validation. Values are fixed at construction, since all the
            /// setters are private.
            /// </summary>
            public LoginedUserInfo(string serviceName, int userId, int subId, string userType, string channelId)
            {
                ServiceName = serviceName;
                UserID = userId;
                SubId = subId;
                UserType = userType;
                ChannelId = channelId;
            }

            public string ServiceName { get; private set; }

            public int UserID { get; private set; }

            public int SubId { get; private set; }

            public string UserType { get; private set; }

            public string ChannelId { get; private set; }
        }
    }
}
