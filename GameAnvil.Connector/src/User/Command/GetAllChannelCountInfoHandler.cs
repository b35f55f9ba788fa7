/*
 * Requests user and room counts for every channel of a named service and delivers them as a
 * dictionary keyed by the response's map keys. GetAllChannelCountInfo resolves the service name to
 * an id through the agent manager and sends the request with an optional one-shot callback.
 * OnResponse copies each entry into a ChannelCountInfo and passes the result to Dispatch. OnError
 * reuses Dispatch with an empty dictionary when configured to, and otherwise defers to the base
 * class.
 */
using GameAnvil.Defines;
using GameAnvil.Internal;
using GameAnvil.Network;
using GameAnvil.User.Defines;
using GameAnvil.User.Interface;
using System;
using System.Collections.Generic;
using Com.Privilix.Gameanvilcore.Protocol;
using ErrorCode = GameAnvil.Defines.ErrorCode;
using ChannelCountInfo = GameAnvil.Defines.ChannelCountInfo;

namespace GameAnvil.User.Command
{
    class GetAllChannelCountInfoHandler : UserRequestResponseHandler<GetAllChannelCountInfoReq, GetAllChannelCountInfoRes>
    {

        public GetAllChannelCountInfoHandler(Core core, UserAgent userAgent) : base(core, userAgent)
        {
        }

        protected override Commands GetCommand()
        {
            return Commands.ALL_CHANNEL_COUNT_INFO;
        }

        public void GetAllChannelCountInfo(String serviceName, DelUserOnAllChannelCountInfo instantCallback)
        {
            core.logger.Info(String.Format(">> Request method called."));

            var request = new GetAllChannelCountInfoReq();
            request.ServiceId = core.agentManager.GetServiceId(serviceName);

            base.Request(new Packet(request), instantCallback);
        }

        public override bool OnResponse(InternalPacket internalPacket, Delegate instantCallback)
        {
            core.logger.Info(String.Format("<< Response method called."));

            var errorCode = internalPacket.GetHeaderErrorCode();
            var getAllChannelCountInfoRes = PacketHelper.GetMessage<GetAllChannelCountInfoRes>(internalPacket.getPacket());
            // The dictionary is built regardless of the header error code; an empty response map
            // yields an empty dictionary.
            Dictionary<String, ChannelCountInfo> allChannelCountInfo = new Dictionary<string, ChannelCountInfo>();

            foreach (var item in getAllChannelCountInfoRes.ChannelCountInfo)
            {
                // Each entry keeps its map key and copies the channel id, user count and room
                // count into the defines-side ChannelCountInfo.
                allChannelCountInfo.Add(item.Key, new ChannelCountInfo(item.Value.ChannelId, item.Value.UserCount, item.Value.RoomCount));
            }

            var result = ToDefinesErrorCode<ResultCodeAllChannelCountInfo>(errorCode);
            return Dispatch(result, allChannelCountInfo, instantCallback);
        }

        /// <summary>
        /// Internal listeners run first without affecting the result. Public listeners run next,
        /// unless useArgumentDelegateOnly is set and a callback exists, and the callback runs last.
        /// Returns false when neither public listeners nor a callback ran.
        /// </summary>
        private bool Dispatch(ResultCodeAllChannelCountInfo resultCode, Dictionary<String, ChannelCountInfo> allChannelCountInfo, Delegate instantCallback)
        {
            if (userAgent.onAllChannelCountInfoInternalListeners != null)
            {
                userAgent.onAllChannelCountInfoInternalListeners(userAgent, resultCode, allChannelCountInfo);
            }

            bool ret = false;
            if (userAgent.onAllChannelCountInfoListeners != null && (core.config.useArgumentDelegateOnly == false || instantCallback == null))
            {
                ret = true;

                userAgent.onAllChannelCountInfoListeners(userAgent, resultCode, allChannelCountInfo);
            }
            if (instantCallback != null)
            {
                ret = true;

                ((DelUserOnAllChannelCountInfo)instantCallback).Invoke(userAgent, resultCode, allChannelCountInfo);
            }
            return ret;
        }

        public override void OnError(ErrorCode errorCode, Delegate instantCallback)
        {
            if (core.config.useArgumentDelegateOrListenersOnError == true)
            {
                // Listeners receive an empty dictionary with the converted error result; if
                // nothing public handled it, the error is only logged.
                if (Dispatch(ToResultCode<ResultCodeAllChannelCountInfo>(errorCode), new Dictionary<string, ChannelCountInfo>(), instantCallback) == false)
                {
                    core.logger.Error(String.Format("There is no listeners for command {0}. error is ignored.", GetCommand()));
                }
            }
            else
            {
                base.OnError(errorCode, instantCallback);
            }

        }
    }
}
