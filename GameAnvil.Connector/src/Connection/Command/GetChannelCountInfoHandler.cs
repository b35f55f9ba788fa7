/*
 * Requests the user and room counts of a single channel in one service and delivers them as one
 * ChannelCountInfo. GetChannelCountInfo resolves the service name to its id through the agent
 * manager's service table and sends the id together with the channel id. OnResponse converts the
 * reply's count info, which may be absent, and passes it with the result code to Dispatch.
 * Dispatch notifies the internal listeners, the public listeners and the argument callback.
 * OnError can route failures through the same Dispatch with a null info.
 */
using GameAnvil.Defines;
using GameAnvil.Connection;
using GameAnvil.Connection.Defines;
using GameAnvil.Connection.Interface;
using CoreProtocol = Com.Privilix.Gameanvilcore.Protocol;
using GameAnvil.Internal;
using GameAnvil.Network;

namespace GameAnvil.Connection.Command
{
    internal class GetChannelCountInfoHandler : ConnectionRequestResponseHandler<CoreProtocol.GetChannelCountInfoReq, CoreProtocol.GetChannelCountInfoRes>
    {
        public GetChannelCountInfoHandler(Core core, ConnectionAgent connectionAgent) : base(core, connectionAgent)
        {

        }

        protected override Commands GetCommand()
        {
            return Commands.CHANNEL_COUNT_INFO;
        }

        public void GetChannelCountInfo(string serviceName, string channelId, DelConnectionOnChannelCountInfo instantCallback)
        {
            core.logger.Info(string.Format(">> Request method called."));
            CoreProtocol.GetChannelCountInfoReq request = new CoreProtocol.GetChannelCountInfoReq();
            // The id comes from the service table that AuthenticationHandler.OnResponse rebuilds.
            request.ServiceId = core.agentManager.GetServiceId(serviceName);
            request.ChannelId = channelId;

            Request(new Packet(request), instantCallback);
        }

        public override bool OnResponse(InternalPacket internalPacket, System.Delegate instantCallback)
        {
            core.logger.Info(string.Format("<< Response method called."));
            CoreProtocol.ErrorCode errorCode = internalPacket.GetHeaderErrorCode();
            CoreProtocol.GetChannelCountInfoRes response = PacketHelper.GetMessage<CoreProtocol.GetChannelCountInfoRes>(internalPacket.getPacket());
            // If the reply carries no ChannelCountInfo, null is passed on instead of an object
            // with zero counts.
            ChannelCountInfo channelCountInfo = response.ChannelCountInfo == null ? null : new ChannelCountInfo(response.ChannelCountInfo.ChannelId, response.ChannelCountInfo.UserCount, response.ChannelCountInfo.RoomCount);

            ResultCodeChannelCountInfo resultCode = ToDefinesErrorCode<ResultCodeChannelCountInfo>(errorCode);
            return Dispatch(resultCode, channelCountInfo, instantCallback);
        }

        /// <summary>
        /// Internal listeners always run and do not count toward the result. Public listeners are
        /// skipped only when useArgumentDelegateOnly is on and a callback exists, and the callback
        /// runs if present. Returns true if a public listener or the callback ran.
        /// </summary>
        bool Dispatch(ResultCodeChannelCountInfo resultCode, ChannelCountInfo channelCountInfo, System.Delegate instantCallback)
        {
            // Internal onGetChannelCountInfo listener
            if (connectionAgent.onChannelCountInfoInternalListeners != null)
            {
                connectionAgent.onChannelCountInfoInternalListeners(connectionAgent, resultCode, channelCountInfo);
            }

            bool called = false;

            if (connectionAgent.onChannelCountInfoListeners != null)
            {
                if (!core.config.useArgumentDelegateOnly || instantCallback == null)
                {
                    called = true;
                    connectionAgent.onChannelCountInfoListeners(connectionAgent, resultCode, channelCountInfo);
                }
            }

            // Argument instantCallback
            if (instantCallback != null)
            {
                called = true;
                ((DelConnectionOnChannelCountInfo)instantCallback)(connectionAgent, resultCode, channelCountInfo);
            }

            return called;
        }

        public override void OnError(ErrorCode errorCode, System.Delegate instantCallback)
        {
            if (core.config.useArgumentDelegateOrListenersOnError)
            {
                // Unlike the dictionary handlers, the error path passes null for the info, so
                // listeners must check for it.
                bool called = Dispatch(ToResultCode<ResultCodeChannelCountInfo>(errorCode), null, instantCallback);

                if (!called)
                {
                    core.logger.Error(string.Format("There is no listeners for command {0}. error is ignored.", GetCommand()));
                }
            }
            else
            {
                base.OnError(errorCode, instantCallback);
            }
        }
    }
}
