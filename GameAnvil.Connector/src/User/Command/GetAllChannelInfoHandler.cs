/*
 * Requests the info payloads of every channel in a named service and delivers them as a dictionary
 * from each channel key to its payload. GetAllChannelInfo maps the service name to an id and sends
 * the request with an optional callback. OnResponse rebuilds each channel's base payloads into a
 * Payload and hands the dictionary to Dispatch. On error, configuration decides between
 * dispatching an empty dictionary with the converted result and the base class's handling.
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

namespace GameAnvil.User.Command
{
    class GetAllChannelInfoHandler : UserRequestResponseHandler<GetAllChannelInfoReq, GetAllChannelInfoRes>
    {

        public GetAllChannelInfoHandler(Core core, UserAgent userAgent) : base(core, userAgent)
        {
        }

        protected override Commands GetCommand()
        {
            return Commands.ALL_CHANNEL_INFO;
        }

        public void GetAllChannelInfo(String serviceName, DelUserOnAllChannelInfo instantCallback)
        {
            core.logger.Info(String.Format(">> Request method called.."));

            var request = new GetAllChannelInfoReq();
            request.ServiceId = core.agentManager.GetServiceId(serviceName);

            base.Request(new Packet(request), instantCallback);
        }

        public override bool OnResponse(InternalPacket internalPacket, Delegate instantCallback)
        {
            core.logger.Info(String.Format("<< Response method called.."));

            var errorCode = internalPacket.GetHeaderErrorCode();
            var getAllChannelInfoRes = PacketHelper.GetMessage<GetAllChannelInfoRes>(internalPacket.getPacket());

            Dictionary<String, Payload> allChannelInfo = new Dictionary<String, Payload>();

            // Each channel gets its own fresh Payload; a channel with no base payloads maps to an
            // empty Payload rather than being dropped.
            foreach (var channelInfo in getAllChannelInfoRes.ChannelInfo)
            {
                Payload payload = new Payload();
                foreach (var basePayload in channelInfo.Value.Payload)
                {
                    // Entries are converted and appended one at a time in response order.
                    payload.Add(PayloadHelper.ToPacket(basePayload));
                }
                allChannelInfo.Add(channelInfo.Key, payload );
            }


            var result = ToDefinesErrorCode<ResultCodeAllChannelInfo>(errorCode);
            return Dispatch(result, allChannelInfo, instantCallback);
        }

        /// <summary>
        /// Internal listeners, when registered, run first and never change the result. Public
        /// listeners are skipped only when useArgumentDelegateOnly is true and a callback was
        /// supplied, and the callback runs whenever present. For example, with the flag false and a
        /// callback given, public listeners run and then the callback, and the method returns true.
        /// </summary>
        private bool Dispatch(ResultCodeAllChannelInfo resultCode, Dictionary<String, Payload> allChannelInfo, Delegate instantCallback)
        {
            if (userAgent.onAllChannelInfoInternalListeners != null)
            {
                userAgent.onAllChannelInfoInternalListeners(userAgent, resultCode, allChannelInfo);
            }

            bool ret = false;
            if (userAgent.onAllChannelInfoListeners != null && (core.config.useArgumentDelegateOnly == false || instantCallback == null))
            {
                ret = true;

                userAgent.onAllChannelInfoListeners(userAgent, resultCode, allChannelInfo);
            }
            if (instantCallback != null)
            {
                ret = true;

                ((DelUserOnAllChannelInfo)instantCallback).Invoke(userAgent, resultCode, allChannelInfo);
            }
            return ret;
        }

        public override void OnError(ErrorCode errorCode, Delegate instantCallback)
        {
            if (core.config.useArgumentDelegateOrListenersOnError == true)
            {
                // With the error flag set, failures reach listeners as an empty dictionary; a
                // false result means no public receiver existed and the error is just logged.
                if (Dispatch(ToResultCode<ResultCodeAllChannelInfo>(errorCode), new Dictionary<string, Payload> (), instantCallback) == false)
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
