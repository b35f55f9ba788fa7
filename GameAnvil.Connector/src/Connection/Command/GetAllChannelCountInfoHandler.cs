/*
 * Requests the user and room counts of every channel in one service and delivers them as a
 * dictionary keyed by the reply's map keys. GetAllChannelCountInfo turns the service name into its
 * id through the agent manager's service table and sends the request together with the caller's
 * callback. That table is the one AuthenticationHandler.OnResponse rebuilds. OnResponse copies
 * each reply entry into a ChannelCountInfo and passes the result code and the dictionary to
 * Dispatch. Dispatch feeds the internal listeners, the public listeners and the callback. OnError
 * can send failures through the same Dispatch.
 */
using System.Collections.Generic;
using GameAnvil.Defines;
using GameAnvil.Connection;
using GameAnvil.Connection.Defines;
using GameAnvil.Connection.Interface;
using CoreProtocol = Com.Privilix.Gameanvilcore.Protocol;
using GameAnvil.Internal;
using GameAnvil.Network;

namespace GameAnvil.Connection.Command
{
    internal class GetAllChannelCountInfoHandler : ConnectionRequestResponseHandler<CoreProtocol.GetAllChannelCountInfoReq, CoreProtocol.GetAllChannelCountInfoRes>
    {
        public GetAllChannelCountInfoHandler(Core core, ConnectionAgent connectionAgent) : base(core, connectionAgent)
        {

        }

        protected override Commands GetCommand()
        {
            return Commands.ALL_CHANNEL_COUNT_INFO;
        }

        public void GetAllChannelCountInfo(string serviceName, DelConnectionOnAllChannelCountInfo instantCallback)
        {
            core.logger.Info(string.Format(">> Request method called."));
            CoreProtocol.GetAllChannelCountInfoReq request = new CoreProtocol.GetAllChannelCountInfoReq();
            // The id comes from the service table as the last authentication reply left it.
            request.ServiceId = core.agentManager.GetServiceId(serviceName);

            Request(new Packet(request), instantCallback);
        }

        public override bool OnResponse(InternalPacket internalPacket, System.Delegate instantCallback)
        {
            core.logger.Info(string.Format("<< Response method called."));
            CoreProtocol.ErrorCode errorCode = internalPacket.GetHeaderErrorCode();
            CoreProtocol.GetAllChannelCountInfoRes response = PacketHelper.GetMessage<CoreProtocol.GetAllChannelCountInfoRes>(internalPacket.getPacket());
            Dictionary<string, ChannelCountInfo> allChannelCountInfo = new Dictionary<string, ChannelCountInfo>();

            foreach (KeyValuePair<string, CoreProtocol.ChannelCountInfo> kv in response.ChannelCountInfo)
            {
                // Only ChannelId, UserCount and RoomCount are copied into the client-side
                // ChannelCountInfo. The dictionary key is the reply's map key.
                allChannelCountInfo.Add(kv.Key, new ChannelCountInfo(kv.Value.ChannelId, kv.Value.UserCount, kv.Value.RoomCount));
            }

            ResultCodeAllChannelCountInfo resultCode = ToDefinesErrorCode<ResultCodeAllChannelCountInfo>(errorCode);
            return Dispatch(resultCode, allChannelCountInfo, instantCallback);
        }

        /// <summary>
        /// Internal listeners always run and do not count toward the result. Public listeners are
        /// skipped only when useArgumentDelegateOnly is on and a callback exists, and the callback
        /// runs whenever it is present. Returns true if a public listener or the callback ran.
        /// </summary>
        bool Dispatch(ResultCodeAllChannelCountInfo resultCode, Dictionary<string, ChannelCountInfo> allChannelCountInfo, System.Delegate instantCallback)
        {
            // Internal onGetAllChannelCountInfo listener
            if (connectionAgent.onAllChannelCountInfoInternalListeners != null)
            {
                connectionAgent.onAllChannelCountInfoInternalListeners(connectionAgent, resultCode, allChannelCountInfo);
            }

            bool called = false;

            if (connectionAgent.onAllChannelCountInfoListeners != null)
            {
                if (!core.config.useArgumentDelegateOnly || instantCallback == null)
                {
                    called = true;
                    connectionAgent.onAllChannelCountInfoListeners(connectionAgent, resultCode, allChannelCountInfo);
                }
            }

            // Argument instantCallback
            if (instantCallback != null)
            {
                called = true;
                ((DelConnectionOnAllChannelCountInfo)instantCallback)(connectionAgent, resultCode, allChannelCountInfo);
            }

            return called;
        }

        public override void OnError(ErrorCode errorCode, System.Delegate instantCallback)
        {
            if (core.config.useArgumentDelegateOrListenersOnError)
            {
                // The error path passes an empty dictionary rather than null, so listeners can
                // iterate it without a null check.
                bool called = Dispatch(ToResultCode<ResultCodeAllChannelCountInfo>(errorCode), new Dictionary<string, ChannelCountInfo>(), instantCallback);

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
