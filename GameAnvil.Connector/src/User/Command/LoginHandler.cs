/*
 * Performs the LOGIN exchange. It sends the sub id, channel id, user type and payload, and on
 * reply either fills the user agent's login state or resets it. In both cases it then reports a
 * LoginInfo to listeners. Unlike the other user commands, the request is addressed with
 * TargetType.GatewaySession. The reply can describe a rejoined room and a matching that is already
 * running, and these are copied into the agent before listeners run, so they see the updated
 * state.
 */
using System;
using Com.Privilix.Gameanvilcore.Protocol;
using GameAnvil.Defines;
using GameAnvil.Internal;
using GameAnvil.Network;
using GameAnvil.User.Interface;
using GameAnvil.User.Defines;

namespace GameAnvil.User.Command
{
    internal class LoginHandler : UserRequestResponseHandler<LoginReq, LoginRes>
    {
        public LoginHandler(Core core, UserAgent userAgent)
            : base(core, userAgent) { }

        public void Login(string userType, Payload payload, string channelId, DelUserOnLogin instantCallback)
        {
            core.logger.Info(string.Format(">> Request method called.(userType={0}, channelId={1}, subId={2})", userType, channelId, userAgent.GetSubId()));

            // A null payload is replaced by an empty one so conversion always has input.
            if (payload == null) payload = new Payload();

            var message = new LoginReq();
            // The sub id is taken from the agent, not from the caller.
            message.SubId = userAgent.GetSubId();
            message.ChannelId = channelId;
            message.Payload.Add(PayloadHelper.ToBasePayloads(payload));
            message.UserType = userType;

            Request(TargetType.GatewaySession,new Packet(message), instantCallback);
        }

        protected override Commands GetCommand() { return Commands.LOGIN; }

        public override bool OnResponse(InternalPacket internalPacket, Delegate instantCallback)
        {
            core.logger.Info(string.Format("<< Response method called."));

            var errorCode = internalPacket.GetHeaderErrorCode();
            var message = PacketHelper.GetMessage<LoginRes>(internalPacket.getPacket());
            // A nonzero RejoinedRoomId means the login placed the user back into a room; 0 means
            // no room.
            var isJoinRoom = !0.Equals(message.RejoinedRoomId);
            // The numeric service id from the reply is turned into a name through agentManager.
            var serviceName = core.agentManager.GetServiceName(message.ServiceId);
            var channelId = message.ChannelId;

            if (errorCode == global::Com.Privilix.Gameanvilcore.Protocol.ErrorCode.Success)
            {
                userAgent.SetLogin(true);
                userAgent.SetChannelId(channelId);
                userAgent.SetUserType(message.UserType);
                userAgent.SetUserId(message.UserId);
                userAgent.SetJoinRoom(isJoinRoom, message.RejoinedRoomId);
                // IsUserMatching is split by room state: without a rejoined room it marks a user
                // match, with one it marks a party match. For example, IsUserMatching true with
                // RejoinedRoomId 7 sets party match true and user match false; with RejoinedRoomId
                // 0 the flags are reversed.
                userAgent.SetUserMatchInProgress(message.IsUserMatching && isJoinRoom == false);
                userAgent.SetPartyMatchInProgress(message.IsUserMatching && isJoinRoom);
            }
            else
            {
                // Any failure resets the agent and discards earlier login state.
                userAgent.Reset();
            }

            var payload = PayloadHelper.ToGameAnvilPayload(message.Payload);
            var rejoinPayload = PayloadHelper.ToGameAnvilPayload(message.RoomRejoinPayload);
            // LoginInfo is built from the response fields even on failure, so callbacks receive
            // whatever the reply held.
            var loginInfo = new UserAgent.LoginInfo(message.UserId, message.UserType, serviceName, channelId, payload, message.IsRelogined, message.RejoinedRoomId, message.RejoinedRoomName, rejoinPayload, message.IsUserMatching, message.InitSync);
            var resultCode = ToDefinesErrorCode<ResultCodeLogin>(errorCode);

            return Dispatch(resultCode, loginInfo, instantCallback);
        }

        /// <summary>
        /// Dispatch order: internal listeners always run, then public listeners unless
        /// useArgumentDelegateOnly is true and a callback exists, then the callback. Returns true
        /// only if a public listener or the callback ran.
        /// </summary>
        private bool Dispatch(ResultCodeLogin resultCode, UserAgent.LoginInfo loginInfo, Delegate instantCallback)
        {
            if (userAgent.onLoginInternalListeners != null)
            {
                userAgent.onLoginInternalListeners(userAgent, resultCode, loginInfo);
            }

            var isDispatched = false;
            if (userAgent.onLoginListeners != null)
            {
                if (core.config.useArgumentDelegateOnly == false || instantCallback == null)
                {
                    isDispatched = true;
                    userAgent.onLoginListeners(userAgent, resultCode, loginInfo);
                }
            }
            
            if (instantCallback != null)
            {
                isDispatched = true;
                ((DelUserOnLogin)instantCallback)(userAgent, resultCode, loginInfo);
            }

            return isDispatched;
        }

        public override void OnError(global::GameAnvil.Defines.ErrorCode errorCode, Delegate instantCallback)
        {

            if (core.config.useArgumentDelegateOrListenersOnError)
            {
                // Errors carry a placeholder LoginInfo: zero ids, empty strings, empty payloads,
                // false flags and null as the last argument.
                if (!Dispatch(ToResultCode<ResultCodeLogin>(errorCode), new UserAgent.LoginInfo(0, "", "", "", new Payload(), false, 0, "", new Payload(), false, null), instantCallback))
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
