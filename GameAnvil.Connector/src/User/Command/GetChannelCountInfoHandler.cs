/*
 * Requests the user and room counts of one channel in a named service. GetChannelCountInfo
 * resolves the service name to an id, fills in the channel id and sends the request with an
 * optional one-shot callback. OnResponse converts the reply into a ChannelCountInfo and passes it,
 * with the converted error code, to Dispatch, which feeds the internal listeners, the public
 * listeners and the callback. OnError either dispatches the error with no count data or defers to
 * the base class.
 */
using GameAnvil.Defines;
using GameAnvil.Internal;
using GameAnvil.Network;
using GameAnvil.User.Defines;
using GameAnvil.User.Interface;
using System;
using Com.Privilix.Gameanvilcore.Protocol;
using ErrorCode = GameAnvil.Defines.ErrorCode;
using ChannelCountInfo = GameAnvil.Defines.ChannelCountInfo;

namespace GameAnvil.User.Command
{
    class GetChannelCountInfoHandler : UserRequestResponseHandler<GetChannelCountInfoReq, GetChannelCountInfoRes>
    {
        public GetChannelCountInfoHandler(Core core, UserAgent userAgent) : base(core, userAgent)
        {
        }

        protected override Commands GetCommand()
        {
            return Commands.CHANNEL_COUNT_INFO;
        }

        public void GetChannelCountInfo(String serviceName, String channelId, DelUserOnChannelCountInfo instantCallback)
        {
            core.logger.Info(String.Format(">> Request method called."));

            var request = new GetChannelCountInfoReq();
            request.ServiceId = core.agentManager.GetServiceId(serviceName);
            request.ChannelId = channelId;

            base.Request(new Packet(request), instantCallback);
        }

        public override bool OnResponse(InternalPacket internalPacket, Delegate instantCallback)
        {
            core.logger.Info(String.Format("<< Response method called."));

            var errorCode = internalPacket.GetHeaderErrorCode();
            var getChannelCountInfoRes = PacketHelper.GetMessage<GetChannelCountInfoRes>(internalPacket.getPacket());

            // When the reply carries no count info the value is null, so listeners must check it
            // before reading counts; otherwise the channel id, user count and room count are
            // copied over.
            ChannelCountInfo channelCountInfo = ((getChannelCountInfoRes.ChannelCountInfo != null) ?
                    new ChannelCountInfo(getChannelCountInfoRes.ChannelCountInfo.ChannelId, getChannelCountInfoRes.ChannelCountInfo.UserCount, getChannelCountInfoRes.ChannelCountInfo.RoomCount) : null);

            var result = ToDefinesErrorCode<ResultCodeChannelCountInfo>(errorCode);
            return Dispatch(result, channelCountInfo, instantCallback);
        }

        /// <summary>
        /// Returns true when public listeners or the callback ran. Public listeners are bypassed
        /// only if useArgumentDelegateOnly is true and a callback was given, so the callback alone
        /// answers that request.
        /// </summary>
        private bool Dispatch(ResultCodeChannelCountInfo resultCode, ChannelCountInfo channelCountInfo, Delegate instantCallback)
        {
            if (userAgent.onChannelCountInfoInternalListeners != null)
            {
                userAgent.onChannelCountInfoInternalListeners(userAgent, resultCode, channelCountInfo);
            }

            bool ret = false;
            if (userAgent.onChannelCountInfoListeners != null && (core.config.useArgumentDelegateOnly == false || instantCallback == null))
            {
                ret = true;

                userAgent.onChannelCountInfoListeners(userAgent, resultCode, channelCountInfo);
            }
            if (instantCallback != null)
            {
                ret = true;

                ((DelUserOnChannelCountInfo)instantCallback).Invoke(userAgent, resultCode, channelCountInfo);
            }
            return ret;
        }

        public override void OnError(ErrorCode errorCode, Delegate instantCallback)
        {
            if (core.config.useArgumentDelegateOrListenersOnError == true)
            {
                // On error, listeners get null count info together with the converted result code.
                if (Dispatch(ToResultCode<ResultCodeChannelCountInfo>(errorCode), null, instantCallback) == false)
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
