/*
 * Requests the information payloads of all channels in one service and delivers them as a
 * dictionary from channel key to Payload. GetAllChannelInfo resolves the service name to its id
 * through the agent manager's service table and sends the request with the caller's callback.
 * OnResponse merges each channel's repeated protocol payloads into a single Payload, then passes
 * the result code and the dictionary to Dispatch. Dispatch notifies the internal listeners, the
 * public listeners and the argument callback. OnError can route failures through the same Dispatch
 * with an empty dictionary.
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
    internal class GetAllChannelInfoHandler : ConnectionRequestResponseHandler<CoreProtocol.GetAllChannelInfoReq, CoreProtocol.GetAllChannelInfoRes>
    {
        public GetAllChannelInfoHandler(Core core, ConnectionAgent connectionAgent) : base(core, connectionAgent)
        {

        }

        protected override Commands GetCommand()
        {
            return Commands.ALL_CHANNEL_INFO;
        }

        public void GetAllChannelInfo(string serviceName, DelConnectionOnAllChannelInfo instantCallback)
        {
            core.logger.Info(string.Format(">> Request method called."));
            CoreProtocol.GetAllChannelInfoReq request = new CoreProtocol.GetAllChannelInfoReq();
            // The id comes from the service table that AuthenticationHandler.OnResponse rebuilds
            // on each reply.
            request.ServiceId = core.agentManager.GetServiceId(serviceName);

            Request(new Packet(request), instantCallback);
        }

        public override bool OnResponse(InternalPacket internalPacket, System.Delegate instantCallback)
        {
            core.logger.Info(string.Format("<< Response method called."));
            CoreProtocol.ErrorCode errorCode = internalPacket.GetHeaderErrorCode();
            CoreProtocol.GetAllChannelInfoRes response = PacketHelper.GetMessage<CoreProtocol.GetAllChannelInfoRes>(internalPacket.getPacket());
            Dictionary<string, Payload> allChannelInfo = new Dictionary<string, Payload>();

            foreach(KeyValuePair<string, CoreProtocol.ChannelInfo> kv in response.ChannelInfo)
            {
                // Each channel gets a fresh Payload, so a channel with no payload entries maps to
                // an empty Payload, not null.
                Payload payload = new Payload();

                foreach (CoreProtocol.Payload cpPayload in kv.Value.Payload)
                {
                    // Each protocol payload is converted and added in the order the reply lists
                    // them.
                    payload.Add(PayloadHelper.ToPacket(cpPayload));
                }

                allChannelInfo.Add(kv.Key, payload);
            }

            

            ResultCodeAllChannelInfo resultCode = ToDefinesErrorCode<ResultCodeAllChannelInfo>(errorCode);
            return Dispatch(resultCode, allChannelInfo, instantCallback);
        }

        /// <summary>
        /// Internal listeners always run first and do not affect the result. Public listeners run
        /// unless useArgumentDelegateOnly is set and a callback was given, and the callback runs
        /// whenever it is non-null. Returns true if a public listener or the callback ran.
        /// </summary>
        bool Dispatch(ResultCodeAllChannelInfo resultCode, Dictionary<string, Payload> allChannelInfo, System.Delegate instantCallback)
        {
            // Internal onGetAllChannelInfo listener
            if (connectionAgent.onAllChannelInfoInternalListeners != null)
            {
                connectionAgent.onAllChannelInfoInternalListeners(connectionAgent, resultCode, allChannelInfo);
            }

            bool called = false;

            if (connectionAgent.onAllChannelInfoListeners != null)
            {
                if (!core.config.useArgumentDelegateOnly || instantCallback == null)
                {
                    called = true;
                    connectionAgent.onAllChannelInfoListeners(connectionAgent, resultCode, allChannelInfo);
                }
            }

            // Argument instantCallback
            if (instantCallback != null)
            {
                called = true;
                ((DelConnectionOnAllChannelInfo)instantCallback)(connectionAgent, resultCode, allChannelInfo);
            }

            return called;
        }

        public override void OnError(ErrorCode errorCode, System.Delegate instantCallback)
        {
            if (core.config.useArgumentDelegateOrListenersOnError)
            {
                // On error the listeners get an empty dictionary, never null.
                bool called = Dispatch(ToResultCode<ResultCodeAllChannelInfo>(errorCode), new Dictionary<string, Payload>(), instantCallback);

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
