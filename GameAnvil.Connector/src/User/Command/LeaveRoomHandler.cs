/*
 * Sends a LEAVE_ROOM request that carries only a payload, and turns the reply into leave-room
 * events. The agent's joined-room state is cleared on success before listeners are called.
 * Dispatch follows the same order as the other user commands: internal listeners, then public
 * listeners unless the callback alone is wanted, then the callback.
 */
using System;
using Com.Privilix.Gameanvilcore.Protocol;
using GameAnvil.Defines;
using GameAnvil.Internal;
using GameAnvil.Network;
using GameAnvil.User.Defines;
using GameAnvil.User.Interface;

namespace GameAnvil.User.Command
{
    internal class LeaveRoomHandler : UserRequestResponseHandler<LeaveRoomReq, LeaveRoomRes>
    {
        public LeaveRoomHandler(Core core, UserAgent userAgent)
            : base(core, userAgent) { }

        protected override Commands GetCommand() { return Commands.LEAVE_ROOM; }

        public void LeaveRoom(Payload payload, DelUserOnLeaveRoom instantCallback)
        {
            core.logger.Info(string.Format(">> Request method called.(serviceId={0}, userId={1})", userAgent.GetServiceId(), userAgent.GetUserId()));

            // A null payload is replaced by an empty one before conversion.
            if (payload == null) payload = new Payload();

            var message = new LeaveRoomReq();
            message.Payload.Add(PayloadHelper.ToBasePayloads(payload));

            Request(new Packet(message), instantCallback);
        }

        public override bool OnResponse(InternalPacket internalPacket, Delegate instantCallback)
        {
            core.logger.Info(string.Format("<< Response method called."));

            var errorCode = internalPacket.GetHeaderErrorCode();
            // Room state is cleared only on Success; a failed leave keeps the agent marked as
            // joined.
            if (errorCode == global::Com.Privilix.Gameanvilcore.Protocol.ErrorCode.Success)
            {
                userAgent.SetJoinRoomFalse();
            }

            var message = PacketHelper.GetMessage<LeaveRoomRes>(internalPacket.getPacket());
            var resultCode = ToDefinesErrorCode<ResultCodeLeaveRoom>(errorCode);
            // The room id passed to listeners comes from the response body, not from agent state.
            return Dispatch(resultCode, message.RoomId, PayloadHelper.ToGameAnvilPayload(message.Payload), instantCallback);
        }

        private bool Dispatch(ResultCodeLeaveRoom resultCode, int roomId, Payload payload, Delegate instantCallback)
        {
            if (userAgent.onLeaveRoomInternalListeners != null) { 
                // Every leave-room delegate receives false as its third argument from this
                // handler, on both the response and error paths.
                userAgent.onLeaveRoomInternalListeners(userAgent, resultCode, false, roomId, payload);
            }

            var isDispatched = false;
            if (userAgent.onLeaveRoomListeners != null) {
                // When useArgumentDelegateOnly is true and a callback was supplied, public
                // listeners are skipped and only the callback counts as delivery.
                if (core.config.useArgumentDelegateOnly == false || instantCallback == null) {
                    isDispatched = true;
                    userAgent.onLeaveRoomListeners(userAgent, resultCode, false, roomId, payload);
                }
            }

            if (instantCallback != null)
            {
                isDispatched = true;
                ((DelUserOnLeaveRoom)instantCallback)(userAgent, resultCode, false, roomId, payload);
            }

            return isDispatched;
        }

        public override void OnError(global::GameAnvil.Defines.ErrorCode errorCode, Delegate instantCallback)
        {
            if (core.config.useArgumentDelegateOrListenersOnError)
            {
                // Errors are reported with room id 0 and an empty payload; if no listener or
                // callback takes them, they are logged and dropped.
                if (!Dispatch(ToResultCode<ResultCodeLeaveRoom>(errorCode), 0, new Payload(), instantCallback))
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
