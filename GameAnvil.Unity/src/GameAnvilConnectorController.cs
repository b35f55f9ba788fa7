/*
 * Exposes a GameAnvil connector through a thin facade. Every member forwards to the connector
 * passed in at construction, so connection state, authentication, message callbacks and requests
 * all live in that one shared object. Event subscriptions attach directly to the connector's
 * disconnect event. Message callbacks are wrapped so that handlers receive this controller rather
 * than the connector.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Google.Protobuf;
using GameAnvil.Defines;
using GameAnvil.Internal;

namespace GameAnvil
{
    public class GameAnvilConnectorController
    {
        /// <summary>
        /// The single shared connector, set once in the constructor; every member of this class
        /// reads or calls through it.
        /// </summary>
        private readonly GameAnvilConnector connector;
        /// <summary>
        /// Handlers are stored on the connector's own event, not here, so they stay attached until
        /// removed even if this controller is discarded.
        /// </summary>
        public event Action<ResultCodeDisconnect, Payload> OnDisconnect
        {
            add
            {
                connector.OnDisconnect += value;
            }
            remove
            {
                connector.OnDisconnect -= value;
            }
        }
        /// <summary>
        /// Subscribes to the same connector event as OnDisconnect, so internal and public handlers
        /// all run on each disconnect; only the visibility differs.
        /// </summary>
        internal event Action<ResultCodeDisconnect, Payload> OnDisconnectInternal
        {
            add
            {
                connector.OnDisconnect += value;
            }
            remove
            {
                connector.OnDisconnect -= value;
            }
        }

        public GameAnvilConnectorController(GameAnvilConnector connector)
        {
            this.connector = connector;
        }

        public bool IsConnected => connector.IsConnected;

        public bool IsAuthenticated => connector.IsAuthenticated;

        public async Task Connect(string host, int port)
            => await connector.Connect(host, port);

        public async Task Disconnect()
            => await connector.Disconnect();

        public async Task<ErrorResult<ResultCodeAuth, AuthenticationResult>> Authentication(string deviceId, string accountId, string password, Payload payload = null)
            => await connector.Authentication(deviceId, accountId, password, payload);

        /// <summary>
        /// The lambda substitutes this controller for the connector argument it receives, so
        /// handlers can send or request through the controller.
        /// </summary>
        public void SetMessageCallback<TProtoBuffer>(Func<GameAnvilConnectorController, ResultCode, TProtoBuffer, Task> callback)
             where TProtoBuffer : class, IMessage, new()
            => connector.SetMessageCallback<TProtoBuffer>((gameAnvilConnector, resultCode, message) => callback(this, resultCode, message));

        /// <summary>
        /// Needs only the message type, not the delegate, since the wrapper built in
        /// SetMessageCallback is never handed back to callers.
        /// </summary>
        public void RemoveMessageCallback<TProtoBuffer>() where TProtoBuffer : class, IMessage, new()
            => connector.RemoveMessageCallback<TProtoBuffer>();

        /// <summary>
        /// The channel queries are virtual so a subclass can replace any of them; these base
        /// versions just await the connector's result.
        /// </summary>
        public virtual async Task<ErrorResult<ResultCodeAllChannelCountInfo, Dictionary<string, ChannelCountResult>>> GetAllChannelCountInfo(string serviceName)
            => await connector.GetAllChannelCountInfo(serviceName);

        public virtual async Task<ErrorResult<ResultCodeAllChannelInfo, ChannelInfoResult>> GetAllChannelInfo(string serviceName)
            => await connector.GetAllChannelInfo(serviceName);

        public virtual async Task<ErrorResult<ResultCodeChannelCountInfo, ChannelCountResult>> GetChannelCountInfo(string serviceName, string channelId)
            => await connector.GetChannelCountInfo(serviceName, channelId);

        public virtual async Task<ErrorResult<ResultCodeChannelInfo, Payload>> GetChannelInfo(string serviceName, string channelId)
            => await connector.GetChannelInfo(serviceName, channelId);

        public virtual async Task<ErrorResult<ResultCodeChannelList, List<String>>> GetChannelList(string serviceName)
            => await connector.GetChannelList(serviceName);

        public void PauseClientStateCheck(int pauseTime)
            => connector.PauseClientStateCheck(pauseTime);

        public void ResumeClientStateCheck()
            => connector.ResumeClientStateCheck();

        public void Send(IMessage message)
            => connector.Send(message);

        /// <summary>
        /// Returns the connector's task directly instead of awaiting it; the token is passed
        /// through unchanged, and the default token never cancels.
        /// </summary>
        public Task<ErrorResult<ResultCode, TResponse>> Request<TResponse>(IMessage message, CancellationToken token = default)
            where TResponse : class, IMessage, new()
            => connector.Request<TResponse>(message, token);

        /// <summary>
        /// Same as the message overload, but sends a caller-built Packet.
        /// </summary>
        public Task<ErrorResult<ResultCode, TResponse>> Request<TResponse>(Packet packet, CancellationToken token = default)
            where TResponse : class, IMessage, new()
            => connector.Request<TResponse>(packet, token);
    }
}
