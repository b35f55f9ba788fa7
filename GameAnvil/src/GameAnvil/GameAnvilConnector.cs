/*
 * Connects to a game server over plain or secure TCP, turns the received bytes into packets and
 * routes them, then sends requests and notices back through the packet manager. Socket bytes go
 * into the parser. The background dispatch loop started by ConnectInternal takes whole packets
 * from it: replies (Seq above zero) go to pending requests, and the rest go to registered
 * callbacks. Authentication fills the user manager's service ids and the protocol numbers from the
 * server's reply and sets IsAuthenticated. That flag gates pinging and pausing of the packet
 * timeout. The socket, the packet deadline and the pause time are shared between the socket's
 * receive thread and the dispatch loop. DisconnectInternal clears them all.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using GameAnvil.Defines;
using GameAnvil.Exceptions;
using GameAnvil.Internal;
using GameAnvil.Internal.Sockets;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using Protocol = Com.Privilix.Gameanvil.Protocol;

namespace GameAnvil
{
    /// <summary>
    /// Acts as both the public client API and the packet dispatcher. Callbacks registered here are
    /// stored in the dispatcher's packetReceiveCallback and customPacketReceiveCallback maps.
    /// </summary>
    public class GameAnvilConnector : InternalPacketDispatcher, IDisposable
    {
        /// <summary>
        /// Buffers raw chunks passed in by ReceiveSocketBytes on the socket's thread and hands
        /// complete packets to DoDispatch through GetNextMessage.
        /// </summary>
        private readonly InternalPacketParser parser = new InternalPacketParser();
        private BaseClientSocket clientSocket;
        /// <summary>
        /// Starts at construction time, not at connect or authentication, so if the connector sat
        /// idle longer than the ping interval, the first ping goes out on the first loop pass after
        /// authenticating.
        /// </summary>
        private long lastSendPingTime = JavaSystem.CurrentTimeMillis();
        /// <summary>
        /// Absolute deadline in milliseconds. It is set to now plus PacketTimeoutMillis on connect,
        /// on every parsed chunk and on resume. Zero means no deadline is armed, and
        /// IsPacketTimeout then reports no timeout.
        /// </summary>
        private long packetTimeoutMillis;
        /// <summary>
        /// Start time of a local timeout pause. Zero means not paused, and any other value
        /// suppresses the timeout check. The value is only ever used as that flag.
        /// </summary>
        private long packetTimeoutPausedTimeMillis;
        /// <summary>
        /// Captured in ConnectInternal so that socket disconnect handling can be posted back to the
        /// caller's context.
        /// </summary>
        private SynchronizationContext context;

        /// <summary>
        /// Registers the pong and the two forced-close notices with this class's virtual handlers,
        /// so a subclass can change how they are treated by overriding them.
        /// </summary>
        public GameAnvilConnector() : base(null)
        {
            SetGameAnvilConnector(this);

            PacketManager = new PacketManager(this);
            Users = new UserManager(this);
            
            SetInternalCallback<Protocol.Pong>(ReceivePong);
            SetInternalCallback<Protocol.ForceCloseConnectionNoti>(ReceiveForceCloseConnection);
            SetInternalCallback<Protocol.ForceCloseSessionNoti>(ReceiveForceCloseSession);
        }

        public bool IsAuthenticated { get; internal set; }

        public event Action<ResultCodeDisconnect, Payload> OnDisconnect;
        public event Action<Exception> OnException;

        internal PacketManager PacketManager { get; }
        internal UserManager Users { get; }

        /// <summary>
        /// Only Dispose calls this, so disconnects caused by a timeout, a force-close or a parse
        /// error keep the listeners for a later connect.
        /// </summary>
        private void ClearEventListener()
        {
            OnDisconnect = null;
            OnException = null;
        }

        /// <summary>
        /// Logs first, then tells the listener. Any exception thrown by the OnException handler is
        /// swallowed, so reporting an error can never throw back into the socket callback or the
        /// dispatch loop that called it.
        /// </summary>
        internal void ReceiveException(Exception exception)
        {
            GameAnvilLogger.Error($"{exception}");
            try
            {
                OnException?.Invoke(exception);
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// The socket raises its close on its own thread; like replies and pushes, it is handled on
        /// the context that was current at connect, where there is one.
        /// </summary>
        internal void ReceiveSocketOnDisconnected()
        {
            if (context != null)
            {
                context.Post(_ => SocketDisconnected(), null);
            }
            else
            {
                // Without a captured context, the handling runs directly on the socket's own
                // thread.
                SocketDisconnected();
            }
        }

        /// <summary>
        /// Marks every known user agent as logged out, out of any room and with an empty channel.
        /// It then clears authentication and raises OnDisconnect with SOCKET_DISCONNECT and a null
        /// payload. It does not close or clear clientSocket. Exceptions from the listener are
        /// routed to OnException, whereas ReceiveForceDisconnect only logs them.
        /// </summary>
        private void SocketDisconnected()
        {
            GameAnvilLogger.Info("socket disconnect");

            var agents = Users.GetUserAgents();
            foreach (var agent in agents)
            {
                agent.IsLoggedIn = false;
                agent.SetJoinRoomFalse();
                agent.ChannelId = "";
            }

            IsAuthenticated = false;

            try
            {
                OnDisconnect?.Invoke(ResultCodeDisconnect.SOCKET_DISCONNECT, null);
            }
            catch (Exception exception)
            {
                ReceiveException(exception);
            }
        }

        /// <summary>
        /// These setters only feed the parameterless Connect and Authentication overloads; the
        /// overloads taking arguments ignore them.
        /// </summary>
        public string Host { private get; set; }
        public int Port { private get; set; }

        public string DeviceId { private get; set; }
        public string AccountId { private get; set; }
        public string Password { private get; set; }

        public Task Connect()
        {
            if (string.IsNullOrEmpty(Host))
            {
                throw new ArgumentException(nameof(Host));
            }

            // A port of zero is treated as unset.
            if (Port == 0)
            {
                throw new ArgumentException(nameof(Port));
            }

            return Connect(Host, Port);
        }

        public Task<ErrorResult<ResultCodeAuth, AuthenticationResult>> Authentication(Payload payload)
        {
            if (string.IsNullOrEmpty(DeviceId))
            {
                throw new ArgumentException(nameof(DeviceId));
            }

            if (string.IsNullOrEmpty(AccountId))
            {
                throw new ArgumentException(nameof(AccountId));
            }

            // Unlike DeviceId and AccountId, an empty password is accepted; only null is rejected.
            if (Password == null)
            {
                throw new ArgumentNullException(nameof(Password));
            }

            return Authentication(DeviceId, AccountId, Password, payload);
        }

        /// <summary>
        /// If the connect step throws, authentication is never attempted and the exception reaches
        /// the caller.
        /// </summary>
        public async Task<ErrorResult<ResultCodeAuth, AuthenticationResult>> ConnectAndAuthentication(Payload payload = null)
        {
            await Connect();
            return await Authentication(payload);
        }

        public async Task<ErrorResult<ResultCodeAuth, AuthenticationResult>> ConnectAndAuthentication(string ipOrHost,
            int port, string deviceId, string accountId, string password, Payload payload = null)
        {
            await Connect(ipOrHost, port);
            return await Authentication(deviceId, accountId, password, payload);
        }

        public async Task<ErrorResult<ResultCodeAuth, AuthenticationResult>> ConnectSecureAndAuthentication(string ipOrHost,
            int port, string deviceId, string accountId, string password, Payload payload = null)
        {
            await ConnectSecure(ipOrHost, port);
            return await Authentication(deviceId, accountId, password, payload);
        }

        public virtual async Task<ErrorResult<ResultCodeAuth, AuthenticationResult>> Authentication(string deviceId,
            string accountId, string password, Payload payload = null)
        {
            var authentication = new Protocol.AuthenticationReq
            {
                AccountId = accountId,
                Password = password,
                DeviceId = deviceId
            };
            if (payload != null)
            {
                authentication.Payload.Add(payload.ToBasePayloads());
            }

            // Cleared before the request, so pinging and timeout pausing stop while authentication
            // is in flight. A failed re-authentication leaves the connector unauthenticated.
            IsAuthenticated = false;

            var internalPacket = await RequestInternal(authentication);
            var errorCode = internalPacket.ErrorCode;
            var response = internalPacket.ToProtoBufferMessage<Protocol.AuthenticationRes>();

            // The user manager is reset and refilled from whatever the response carries, whatever
            // the error code. Service ids and protocol numbers are therefore applied even on a
            // failed authentication.
            Users.Reset();

            foreach (var item in response.ServiceIds)
            {
                Users.AddServiceId(item.Key, item.Value);
            }

            foreach (var item in response.ProtobufNumbers)
            {
                // The map's value is passed as the first argument and its key as the second.
                GameAnvilProtocolManager.SetProtocolNumber(item.Value, item.Key);
            }
            
            var success = errorCode == Protocol.ErrorCode.Success;
            if (success)
            {
                // The account id is recorded only on success, while the service list above is
                // updated in every case.
                Users.AccountId = accountId;
            }

            IsAuthenticated = success;

            var list = new List<AlreadyLoginedUserInfo>();
            foreach (var item in response.UserList)
            {
                // Service ids are turned into names through the map that was just refilled above,
                // so the order of these loops matters.
                list.Add(new AlreadyLoginedUserInfo(Users.GetServiceName(item.ServiceId), item.UserId, item.SubId,
                    item.UserType, item.ChannelId));
            }

            // The server error code is cast directly to ResultCodeAuth. The result carries the
            // already-logged-in users, the server message and the response payload.
            return Result.New((ResultCodeAuth) errorCode,
                new AuthenticationResult(list, response.Message, new Payload(response.Payload)));
        }

        /// <summary>
        /// Creates a throwaway instance only to read its descriptor, which is the key in
        /// packetReceiveCallback. Registering again for the same message type replaces the earlier
        /// callback.
        /// </summary>
        public void SetMessageCallback<TProtoBuffer>(
            Action<GameAnvilConnector, ResultCode, TProtoBuffer> callback) where TProtoBuffer : class, IMessage, new()
        {
            var descriptor = new TProtoBuffer().Descriptor;
            SetMessageCallback(descriptor, callback);
        }

        public void SetPacketCallback<TProtoBuffer>(
            Action<GameAnvilConnector, ResultCode, Packet> callback) where TProtoBuffer : class, IMessage, new()
        {
            var descriptor = new TProtoBuffer().Descriptor;
            SetPacketCallback<TProtoBuffer>(descriptor, callback);
        }
        
        /// <summary>
        /// Turns the custom id into the combined message id and stores the callback in the separate
        /// customPacketReceiveCallback map, keyed by that id.
        /// </summary>
        public void SetCustomPacketCallback(int customMsgId, Action<GameAnvilConnector, ResultCode, Packet> callback)
        {
            var msgIdWithCustomMsgId = GameAnvilProtocolManager.GetMsgIdWithCustomMsgId(customMsgId);
            SetPacketCallback(msgIdWithCustomMsgId, callback);
        }

        public void SetMessageCallback<TProtoBuffer>(
            Func<GameAnvilConnector, ResultCode, TProtoBuffer, Task> callback) where TProtoBuffer : class, IMessage, new()
        {
            var descriptor = new TProtoBuffer().Descriptor;
            SetMessageCallback(descriptor, callback);
        }

        public void SetPacketCallback<TProtoBuffer>(
            Func<GameAnvilConnector, ResultCode, Packet, Task> callback) where TProtoBuffer : class, IMessage, new()
        {
            var descriptor = new TProtoBuffer().Descriptor;
            SetPacketCallback<TProtoBuffer>(descriptor, callback);
        }

        public void SetCustomPacketCallback(int customMsgId, Func<GameAnvilConnector, ResultCode, Packet, Task> callback)
        {
            var msgIdWithCustomMsgId = GameAnvilProtocolManager.GetMsgIdWithCustomMsgId(customMsgId);
            SetPacketCallback(msgIdWithCustomMsgId, callback);
        }

        private void SetMessageCallback<TProtoBuffer>(MessageDescriptor descriptor,
            Action<GameAnvilConnector, ResultCode, TProtoBuffer> callback) where TProtoBuffer : class, IMessage, new()
        {
            if (callback == null)
            {
                throw new ArgumentNullException(nameof(callback));
            }

            // Adapts a synchronous callback to the Task-returning form by returning a completed
            // task after it runs. Exceptions it throws still surface to the dispatcher.
            SetMessageCallback<TProtoBuffer>(descriptor, (connector, resultCode, message) =>
            {
                callback(connector, resultCode, message);
                return Task.CompletedTask;
            });
        }

        private void SetPacketCallback<TProtoBuffer>(MessageDescriptor descriptor,
            Action<GameAnvilConnector, ResultCode, Packet> callback) where TProtoBuffer : class, IMessage, new()
        {
            if (callback == null)
            {
                throw new ArgumentNullException(nameof(callback));
            }

            SetPacketCallback<TProtoBuffer>(descriptor, (connector, resultCode, message) =>
            {
                callback(connector, resultCode, message);
                return Task.CompletedTask;
            });
        }
        
        private void SetPacketCallback(int msgIdWithCustomMsgId, Action<GameAnvilConnector, ResultCode, Packet> callback)
        {
            if (callback == null)
            {
                throw new ArgumentNullException(nameof(callback));
            }

            SetPacketCallback(msgIdWithCustomMsgId, (connector, resultCode, message) =>
            {
                callback(connector, resultCode, message);
                return Task.CompletedTask;
            });
        }
        
        private void SetMessageCallback<TProtoBuffer>(MessageDescriptor descriptor,
            Func<GameAnvilConnector, ResultCode, TProtoBuffer, Task> callback) where TProtoBuffer : class, IMessage, new()
        {
            if (callback == null)
            {
                throw new ArgumentNullException(nameof(callback));
            }

            // Replaces any earlier registration for this descriptor, since it assigns through the
            // indexer.
            packetReceiveCallback[descriptor] = internalPacket =>
            {
                TProtoBuffer message;
                try
                {
                    message = internalPacket.ToProtoBufferMessage<TProtoBuffer>();
                }
                catch (Exception exception)
                {
                    // A parse failure is reported through OnException. The callback still runs,
                    // with an empty new message and the error code from the header.
                    ReceiveException(exception);
                    message = new TProtoBuffer();
                }

                return callback(this, (ResultCode) internalPacket.ErrorCode, message);
            };
        }

        private void SetPacketCallback<TProtoBuffer>(MessageDescriptor descriptor,
            Func<GameAnvilConnector, ResultCode, Packet, Task> callback) where TProtoBuffer : class, IMessage, new()
        {
            if (callback == null)
            {
                throw new ArgumentNullException(nameof(callback));
            }

            packetReceiveCallback[descriptor] = (internalPacket) =>
            {
                try
                {
                    // The parse here only checks that the packet is well formed. The parsed
                    // message is thrown away and the raw Packet is handed over, and a failure is
                    // reported but does not stop the callback.
                    internalPacket.ToProtoBufferMessage<TProtoBuffer>();
                }
                catch (Exception exception)
                {
                    ReceiveException(exception);
                }

                return callback(this, (ResultCode) internalPacket.ErrorCode, internalPacket.Packet);
            };
        }
        
        private void SetPacketCallback(int msgIdWithCustomMsgId, Func<GameAnvilConnector, ResultCode, Packet, Task> callback)
        {
            if (callback == null)
            {
                throw new ArgumentNullException(nameof(callback));
            }

            // Custom packets are not parsed at all; the callback gets the raw packet and the
            // header's error code.
            customPacketReceiveCallback[msgIdWithCustomMsgId] = (internalPacket) =>
            {
                return callback(this, (ResultCode) internalPacket.ErrorCode, internalPacket.Packet);
            };
        }

        /// <summary>
        /// Called from SendPing on the dispatch loop, and callable directly. It only sends; the
        /// reply comes back through ReceivePong.
        /// </summary>
        public virtual void Ping()
        {
            var request = new Protocol.Ping();
            if (GameAnvilLogger.EnablePingPongLogs)
            {
                GameAnvilLogger.Info($"Ping Request");
            }

            Send(request);
        }

        protected virtual Task ReceivePong(Protocol.ErrorCode errorCode, Protocol.Pong pong)
        {
            if (GameAnvilLogger.EnablePingPongLogs)
            {
                GameAnvilLogger.Info($"{nameof(pong)} {errorCode}");
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// The server's error code is cast to ResultCodeDisconnect and passed on with the notice
        /// payload, which closes the whole connection.
        /// </summary>
        protected virtual async Task ReceiveForceCloseConnection(Protocol.ErrorCode errorCode,
            Protocol.ForceCloseConnectionNoti response)
        {
            await ReceiveForceDisconnect((ResultCodeDisconnect) errorCode, new Payload(response.Payload));
        }

        /// <summary>
        /// Logs out every logged-in agent whose service and sub id match the notice and notes
        /// whether any other agent is still logged in. For example, with A and B logged in and the
        /// notice naming A, only A gets a session-closed call. With only A logged in, the whole
        /// connection is force-disconnected. If other agents are logged in but none match, nothing
        /// more happens. If several agents match, all are logged out but only the last one is
        /// notified.
        /// </summary>
        protected virtual async Task ReceiveForceCloseSession(Protocol.ErrorCode errorCode,
            Protocol.ForceCloseSessionNoti response)
        {
            var otherSessionExist = false;
            GameAnvilUser found = null;

            foreach (var agent in Users.GetUserAgents())
            {
                if (agent.IsLoggedIn)
                {
                    if (agent.ServiceId == response.ServiceId && agent.SubId == response.SubId)
                    {
                        agent.IsLoggedIn = false;
                        agent.SetJoinRoomFalse();
                        agent.ChannelId = "";
                        found = agent;
                    }
                    else
                    {
                        otherSessionExist = true;
                    }
                }
            }

            if (otherSessionExist && found != null)
            {
                await ReceiveSessionClosed((ResultCodeSessionClose) errorCode, found, new Payload(response.Payload));
            }
            else if (!otherSessionExist)
            {
                await ReceiveForceDisconnect((ResultCodeDisconnect) errorCode, new Payload(response.Payload));
            }
        }

        public virtual async Task<ErrorResult<ResultCodeAllChannelCountInfo, Dictionary<string, ChannelCountResult>>>
            GetAllChannelCountInfo(string serviceName)
        {
            // The service name is resolved through the map that Authentication fills, so lookups
            // before authentication depend on what that map holds then.
            var request = new Protocol.GetAllChannelCountInfoReq
            {
                ServiceId = Users.GetServiceId(serviceName)
            };
            var internalPacket = await RequestInternal(request);
            var errorCode = (ResultCodeAllChannelCountInfo) internalPacket.ErrorCode;
            // The response is parsed whatever the error code, so the dictionary simply reflects
            // the map entries that came back.
            var response = internalPacket.ToProtoBufferMessage<Protocol.GetAllChannelCountInfoRes>();

            var dictionary = new Dictionary<string, ChannelCountResult>();
            foreach (var item in response.ChannelCountInfo)
            {
                dictionary.Add(item.Key, new ChannelCountResult(item.Value.ChannelId, item.Value.UserCount,
                    item.Value.RoomCount));
            }

            return Result.New(errorCode, dictionary);
        }

        public virtual async Task<ErrorResult<ResultCodeAllChannelInfo, ChannelInfoResult>> GetAllChannelInfo(
            string serviceName)
        {
            var request = new Protocol.GetAllChannelInfoReq
            {
                ServiceId = Users.GetServiceId(serviceName),
            };
            var internalPacket = await RequestInternal(request);
            var response = internalPacket.ToProtoBufferMessage<Protocol.GetAllChannelInfoRes>();

            var dictionary = new Dictionary<string, Payload>();
            // The map entries are copied into payload objects keyed by channel id.
            if (response.ChannelInfo != null)
            {
                foreach (var item in response.ChannelInfo)
                {
                    var payload = new Payload(item.Value.Payload);
                    dictionary.Add(item.Key, payload);
                }
            }

            return Result.New((ResultCodeAllChannelInfo) internalPacket.ErrorCode,
                new ChannelInfoResult(dictionary));
        }

        public virtual async Task<ErrorResult<ResultCodeChannelCountInfo, ChannelCountResult>> GetChannelCountInfo(
            string serviceName, string channelId)
        {
            var request = new Protocol.GetChannelCountInfoReq
            {
                ServiceId = Users.GetServiceId(serviceName),
                ChannelId = channelId
            };
            var internalPacket = await RequestInternal(request);

            var channelCountInfo = internalPacket.ToProtoBufferMessage<Protocol.GetChannelCountInfoRes>()
                .ChannelCountInfo;
            var errorCode = internalPacket.ErrorCode;

            ChannelCountResult channelCountResult = null;
            // An absent message field comes back as null, so the result is null rather than an
            // empty object; callers must check it.
            if (channelCountInfo != null)
            {
                channelCountResult = new ChannelCountResult(channelCountInfo.ChannelId, channelCountInfo.UserCount,
                    channelCountInfo.RoomCount);
            }

            return Result.New((ResultCodeChannelCountInfo) errorCode, channelCountResult);
        }

        public virtual async Task<ErrorResult<ResultCodeChannelInfo, Payload>> GetChannelInfo(string serviceName,
            string channelId)
        {
            var request = new Protocol.GetChannelInfoReq
            {
                ServiceId = Users.GetServiceId(serviceName),
                ChannelId = channelId
            };
            var internalPacket = await RequestInternal(request);
            var response = internalPacket.ToProtoBufferMessage<Protocol.GetChannelInfoRes>();

            // Unlike GetChannelCountInfo, an absent channel info gives an empty payload rather
            // than null.
            var result = new Payload();
            if (response.ChannelInfo != null)
            {
                result.AddAllPayload(response.ChannelInfo.Payload);
            }

            return Result.New((ResultCodeChannelInfo) internalPacket.ErrorCode, result);
        }

        public virtual async Task<ErrorResult<ResultCodeChannelList, List<string>>> GetChannelList(string serviceName)
        {
            var request = new Protocol.GetChannelListReq
            {
                ServiceId = Users.GetServiceId(serviceName)
            };
            var internalPacket = await RequestInternal(request);
            var response = internalPacket.ToProtoBufferMessage<Protocol.GetChannelListRes>();
            var errorCode = (ResultCodeChannelList) internalPacket.ErrorCode;

            var channelList = response.ChannelList;
            if (channelList != null)
            {
                // Copies the repeated field into a new list, so the caller does not hold the
                // protobuf collection.
                return Result.New(errorCode, new List<string>(channelList));
            }

            return Result.New(errorCode, new List<string>());
        }

        /// <summary>
        /// Sends the pause to the server, then pauses the local timeout. The pauseTime value only
        /// goes to the server; locally the pause lasts until ResumeClientStateCheck, and it is
        /// ignored when not authenticated.
        /// </summary>
        public virtual void PauseClientStateCheck(int pauseTime)
        {
            var packet = new Protocol.PauseClientStateCheck()
            {
                PauseTime = pauseTime
            };
            Send(packet);
            SetPacketTimeoutPaused(true);
        }

        public virtual void ResumeClientStateCheck()
        {
            var packet = new Protocol.ResumeClientStateCheck();
            Send(packet);
            // Resuming arms a fresh full deadline rather than continuing the old one.
            SetPacketTimeoutPaused(false);
        }

        /// <summary>
        /// Sends without waiting for a reply; the header is built by MakeInternalPacket.
        /// </summary>
        public virtual void Send(IMessage message)
        {
            var packet = Packet.MakePacket(message);
            Send(packet);
        }

        public virtual void Send(Packet packet)
        {
            var internalPacket = MakeInternalPacket(packet);
            PacketManager.Send(internalPacket);
        }

        /// <summary>
        /// Typed requests go through the connector-user path with the caller's cancellation token.
        /// </summary>
        public virtual Task<ErrorResult<ResultCode, TResponse>> Request<TResponse>(IMessage message,
            CancellationToken token = default) where TResponse : class, IMessage, new()
        {
            var packet = Packet.MakePacket(message);
            return Request<TResponse>(packet, token);
        }

        public virtual Task<ErrorResult<ResultCode, TResponse>> Request<TResponse>(Packet packet,
            CancellationToken token = default) where TResponse : class, IMessage, new()
        {
            var internalPacket = MakeInternalPacket(packet);
            return PacketManager.RequestForConnectorUser<TResponse>(internalPacket, token);
        }

        public virtual Task<ErrorResult<ResultCode, Packet>> Request(IMessage message, CancellationToken token = default)
        {
            var packet = Packet.MakePacket(message);
            return Request(packet, token);
        }

        public virtual Task<ErrorResult<ResultCode, Packet>> Request(Packet packet, CancellationToken token = default)
        {
            var internalPacket = MakeInternalPacket(packet);
            return PacketManager.RequestForConnectorUser(internalPacket, token);
        }

        /// <summary>
        /// Used for the built-in requests. It applies GameAnvilConfig.DefaultRequestTimeoutMillis
        /// and takes no cancellation token, unlike the public Request overloads.
        /// </summary>
        internal Task<InternalPacket> RequestInternal(IMessage message)
        {
            var internalPacket = MakeInternalPacket(message);
            return PacketManager.Request(internalPacket,
                GameAnvilConfig.DefaultRequestTimeoutMillis, default);
        }
       
        private static InternalPacket MakeInternalPacket(IMessage message)
        {
            return MakeInternalPacket(Packet.MakePacket(message));
        }

        private static InternalPacket MakeInternalPacket(Packet packet)
        {
            // The message id and decompressed size come from the packet, and the target is the
            // gateway connection. No sequence number is set here.
            return new InternalPacket(new Protocol.Header
            {
                MsgId = packet.GetMsgId(),
                TargetType = Protocol.TargetType.GatewayConnection,
                DecompressSize = packet.GetDecompressSize()
            }, packet);
        }

        /*
         * Socket area
         */

        internal BaseClientSocket ClientSocket
        {
            get
            {
                // Logs and throws NotConnected when there is no socket or it has dropped;
                // IsConnected below answers the same question without throwing.
                if (clientSocket == null || !clientSocket.IsConnected())
                {
                    GameAnvilLogger.Error("Socket not connected.");
                    throw new NotConnected("Socket not connected.");
                }

                return clientSocket;
            }
        }

        public bool IsConnected => clientSocket?.IsConnected() ?? false;

        public Task Connect(string host, int port)
        {
            return ConnectInternal(host, port, new TcpSocket());
        }

        public Task ConnectSecure(string host, int port)
        {
            // Same flow as Connect, differing only in the socket type.
            return ConnectInternal(host, port, new TcpSecureSocket());
        }

        internal void ReceiveSocketBytes(ArraySegment<byte> receiveBytes)
        {
            try
            {
                // Every chunk that parses pushes the deadline forward, so any incoming data keeps
                // the connection alive, not only pongs.
                parser.Receive(receiveBytes);
                packetTimeoutMillis = JavaSystem.CurrentTimeMillis() + GameAnvilConfig.PacketTimeoutMillis;
            }
            catch (Exception e)
            {
                GameAnvilLogger.Error($"Receive Fail Disconnect Connector {e}");
                ReceiveException(e);
                try
                {
                    // Closing the connection here detaches OnDisconnected before closing, so this
                    // path does not raise OnDisconnect. Errors from the close are swallowed.
                    DisconnectInternal();
                }
                catch
                {
                    // ignored
                }
            }
        }

        /// <summary>
        /// The result code appears only in the log, and only when an exception is given.
        /// </summary>
        internal void DisconnectedSocket(ResultCodeDisconnect resultCode, Exception exception = null)
        {
            if (exception != null)
            {
                GameAnvilLogger.Error($"socket disconnected {resultCode} {exception}");
            }

            DisconnectInternal();
        }

        internal Task ReceiveForceDisconnect(ResultCodeDisconnect resultCode, Payload payload)
        {
            GameAnvilLogger.Error($"disconnected {resultCode} {payload}");
            // Closes first, then raises OnDisconnect with the server's code and payload. Listener
            // exceptions are only logged and are not forwarded to OnException.
            DisconnectInternal();
            try
            {
                OnDisconnect?.Invoke(resultCode, payload);
            }
            catch (Exception e)
            {
                GameAnvilLogger.Error($"{nameof(OnDisconnect)} exception: {e}");
            }

            return Task.CompletedTask;
        }

        internal async Task ReceiveSessionClosed(ResultCodeSessionClose resultCode, GameAnvilUser closeGameAnvilUserAgent,
            Payload payload)
        {
            GameAnvilLogger.Info($"session closed {resultCode} {payload}");
            try
            {
                // Any exception from the user's session-close handling is reported through
                // OnException and not rethrown.
                await closeGameAnvilUserAgent.InternalReceiveSessionClose(resultCode, payload);
            }
            catch (Exception exception)
            {
                ReceiveException(exception);
            }
        }

        private async Task ConnectInternal(string host, int port, BaseClientSocket socket)
        {
            // The guard only checks the assigned socket, which is set after a successful connect.
            if (clientSocket != null)
            {
                throw new Exception("client already connecting or connected");
            }

            // Captured before the first await so the connect continuation and later disconnect
            // posts use the caller's context.
            context = SynchronizationContext.Current;
            try
            {
                // Receive and error handlers are attached before connecting so early data is not
                // missed. OnDisconnected is attached only after success, so a failed connect never
                // raises the disconnect path.
                socket.OnReceived += ReceiveSocketBytes;
                socket.OnErrorReceived += ReceiveException;
                await socket.ConnectAsync(host, port).WithDefaultTimeout();
                socket.OnDisconnected += ReceiveSocketOnDisconnected;
                clientSocket = socket;

                packetTimeoutMillis = JavaSystem.CurrentTimeMillis() + GameAnvilConfig.PacketTimeoutMillis;

                // Not awaited: the dispatch loop keeps running in the background, and Connect
                // completes once the socket is up.
                DoDispatch();
            }
            catch (Exception e)
            {
                // Detaching a handler that was never attached does nothing in C#, so all three are
                // detached whichever step failed, and the original exception is rethrown.
                socket.OnReceived -= ReceiveSocketBytes;
                socket.OnErrorReceived -= ReceiveException;
                socket.OnDisconnected -= ReceiveSocketOnDisconnected;
                GameAnvilLogger.Error($"connect fail {e}");
                socket.Close();
                clientSocket = null;
                throw;
            }
        }

        private async Task DoDispatch()
        {
            // The loop ends on the next check once DisconnectInternal nulls clientSocket or the
            // socket reports it is disconnected.
            while (clientSocket != null && clientSocket.IsConnected())
            {
                var packet = await parser.GetNextMessage();
                if (packet != null)
                {
                    try
                    {
                        if (packet.Seq > 0)
                        {
                            // Replies are handed over without awaiting. Pushes are awaited, so
                            // push callbacks run one at a time in arrival order. An exception from
                            // either is reported and the loop continues.
                            PacketManager.OnReply(packet);
                        }
                        else
                        {
                            await PacketManager.OnCallback(packet);
                        }
                    }
                    catch (Exception exception)
                    {
                        ReceiveException(exception);
                    }
                }
                else if (IsPacketTimeout())
                {
                    // A timeout closes the connection and raises OnDisconnect, keeping the event
                    // listeners for a later connect, then cancels the pending requests.
                    await ReceiveForceDisconnect(ResultCodeDisconnect.SOCKET_TIME_OUT, null);
                    // The force-disconnect before this has already cleared clientSocket and
                    // authentication, so the loop exits after this pass and SendPing does nothing.
                    PacketManager.Reset();
                }

                SendPing();
            }
        }

        private void SendPing()
        {
            // An interval of zero turns pinging off.
            var pingInterval = GameAnvilConfig.PingIntervalMillis;
            if (pingInterval == 0)
            {
                return;
            }

            if (!IsAuthenticated)
            {
                return;
            }

            var now = JavaSystem.CurrentTimeMillis();
            // For example, with a 3000 ms interval and the last ping at 10000, a pass at 12999
            // sends nothing and a pass at 13000 pings and records 13000. Pings are only as
            // frequent as the loop passes.
            if (now - lastSendPingTime >= pingInterval)
            {
                Ping();
                lastSendPingTime = now;
            }
        }

        internal void SetPacketTimeoutPaused(bool paused)
        {
            // Ignored until authenticated, so a pause requested earlier has no local effect.
            if (!IsAuthenticated)
            {
                return;
            }

            if (paused)
            {
                // A repeated pause keeps the first start time, and a resume without a pause does
                // nothing.
                if (packetTimeoutPausedTimeMillis > 0)
                {
                    return;
                }

                packetTimeoutPausedTimeMillis = JavaSystem.CurrentTimeMillis();
            }
            else
            {
                if (packetTimeoutPausedTimeMillis == 0)
                {
                    return;
                }

                // For example, with PacketTimeoutMillis 10000 and a resume at 50000, the new
                // deadline is 60000, regardless of how long the pause lasted.
                packetTimeoutMillis = JavaSystem.CurrentTimeMillis() + GameAnvilConfig.PacketTimeoutMillis;
                packetTimeoutPausedTimeMillis = 0;
            }
        }

        /// <summary>
        /// Reports no timeout when timeouts are disabled, no deadline is armed, or a pause is
        /// active. Otherwise it reports a timeout only when the deadline has passed: with a
        /// deadline of 60000, a check at 60000 gives false and one at 60001 gives true.
        /// </summary>
        private bool IsPacketTimeout()
        {
            if (GameAnvilConfig.NoTimeout)
            {
                return false;
            }

            if (packetTimeoutMillis == 0)
            {
                return false;
            }

            if (packetTimeoutPausedTimeMillis > 0)
            {
                return false;
            }

            var now = JavaSystem.CurrentTimeMillis();
            if (packetTimeoutMillis >= now)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Throws when not connected. Unlike the timeout path and Dispose, it does not reset
        /// pending requests, and it does not raise OnDisconnect.
        /// </summary>
        public Task Disconnect()
        {
            if (!IsConnected)
            {
                throw new NotConnected("not connected");
            }

            DisconnectInternal();

            return Task.CompletedTask;
        }

        private void DisconnectInternal()
        {
            // User agents are cleared even when there is no socket.
            ClearUserAgents();

            // The field is swapped out before closing, which ends the dispatch loop and makes a
            // repeated call harmless. Authentication is cleared only when a socket was actually
            // present.
            var socket = clientSocket;
            clientSocket = null;

            if (socket != null)
            {
                socket.OnReceived -= ReceiveSocketBytes;
                socket.OnErrorReceived -= ReceiveException;
                socket.OnDisconnected -= ReceiveSocketOnDisconnected;
                socket.Close();
                IsAuthenticated = false;
            }
        }

        private void ClearUserAgents()
        {
            Users.ClearUserAgents();
        }

        /// <summary>
        /// Tolerates being called while disconnected, because DisconnectInternal accepts a null
        /// socket. It then drops the event listeners and resets pending requests.
        /// </summary>
        public void Dispose()
        {
            DisconnectInternal();
            ClearEventListener();
            PacketManager.Reset();
        }
    }
}
