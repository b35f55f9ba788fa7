/*
 * Requests the info payload of one channel in a named service. GetChannelInfo resolves the service
 * id, sets the channel id and sends the request with an optional callback. OnResponse rebuilds the
 * channel's base payloads into a single Payload and passes it, with the converted error code, to
 * Dispatch. OnError, depending on configuration, either dispatches the error or leaves it to the
 * base class.
 */
using GameAnvil.Defines;
using GameAnvil.Internal;
using GameAnvil.Network;
using GameAnvil.User.Defines;
using GameAnvil.User.Interface;
using System;
using Com.Privilix.Gameanvilcore.Protocol;
using ErrorCode = GameAnvil.Defines.ErrorCode;

namespace GameAnvil.User.Command
{
    class GetChannelInfoHandler : UserRequestResponseHandler<GetChannelInfoReq, GetChannelInfoRes>
    {

        public GetChannelInfoHandler(Core core, UserAgent userAgent) : base(core, userAgent)
        {
        }

        protected override Commands GetCommand()
        {
            return Commands.CHANNEL_INFO;
        }

        public void GetChannelInfo(String serviceName, String channelId, DelUserOnChannelInfo instantCallback)
        {
            core.logger.Info(String.Format(">> Request method called.."));

            var request = new GetChannelInfoReq();
            request.ServiceId = core.agentManager.GetServiceId(serviceName);
            request.ChannelId = channelId;

            base.Request(new Packet(request), instantCallback);
        }

        public override bool OnResponse(InternalPacket internalPacket, Delegate instantCallback)
        {
            core.logger.Info(String.Format("<< Response method called.."));

            var errorCode = internalPacket.GetHeaderErrorCode();
            var getChannelInfoRes = PacketHelper.GetMessage<GetChannelInfoRes>(internalPacket.getPacket());
            // Starts empty so a reply without ChannelInfo still yields an empty Payload rather
            // than null.
            Payload channelInfo = new Payload();

            if (getChannelInfoRes.ChannelInfo != null)
            {
                foreach (var basePayload in getChannelInfoRes.ChannelInfo.Payload)
                {
                    channelInfo.Add(PayloadHelper.ToPacket(basePayload));
                }
            }


            var result = ToDefinesErrorCode<ResultCodeChannelInfo>(errorCode);
            return Dispatch(result, channelInfo, instantCallback);
        }

        /// <summary>
        /// Internal listeners run first and do not affect the return value. Public listeners run
        /// unless useArgumentDelegateOnly is true and a callback exists, and the callback, when
        /// given, runs as well. The result is true if either public path ran.
        /// </summary>
        private bool Dispatch(ResultCodeChannelInfo resultCode, Payload channelInfo, Delegate instantCallback)
        {
            if (userAgent.onChannelInfoInternalListeners != null)
            {
                userAgent.onChannelInfoInternalListeners(userAgent, resultCode, channelInfo);
            }

            bool ret = false;
            if (userAgent.onChannelInfoListeners != null && (core.config.useArgumentDelegateOnly == false || instantCallback == null))
            {
                ret = true;

                userAgent.onChannelInfoListeners(userAgent, resultCode, channelInfo);
            }
            if (instantCallback != null)
            {
                ret = true;

                ((DelUserOnChannelInfo)instantCallback).Invoke(userAgent, resultCode, channelInfo);
            }
            return ret;
        }


        public override void OnError(ErrorCode errorCode, Delegate instantCallback)
        {
            if (core.config.useArgumentDelegateOrListenersOnError == true)
            {
                // Unlike a response with no channel data, the error path hands listeners a null
                // payload, so they must check it before use.
                if (Dispatch(ToResultCode<ResultCodeChannelInfo>(errorCode), null, instantCallback) == false)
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
