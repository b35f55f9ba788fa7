/*
 * Builds a JOIN_ROOM request from a room type, room id, matching category and payload, and turns
 * the reply into join-room events for the user agent. JoinRoom hands the packet and the caller's
 * callback to the base class's Request. OnResponse and OnError get a callback as a plain Delegate
 * and cast it back to DelUserOnJoinRoom. On success the agent is marked as in the room before any
 * listener runs, so handlers already see the new room id.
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
    internal class JoinRoomHandler : UserRequestResponseHandler<JoinRoomReq, JoinRoomRes>
    {
        public JoinRoomHandler(Core core, UserAgent userAgent)
            : base(core, userAgent) { }

        protected override Commands GetCommand() { return Commands.JOIN_ROOM; }

        public void JoinRoom(string roomType, int roomId, string matchingUserCategory, Payload payload, DelUserOnJoinRoom instantCallback)
        {
            core.logger.Info(string.Format(">> Request method called.(serviceId={0}, userId={1})", userAgent.GetServiceId(), userAgent.GetUserId()));

            // A null payload becomes an empty Payload, so the conversion below always has an
            // object to convert.
            if (payload == null) payload = new Payload();

            var message = new JoinRoomReq();
            message.RoomType = roomType;
            message.RoomId = roomId;
            message.MatchingUserCategory = matchingUserCategory;
            message.Payload.Add(PayloadHelper.ToBasePayloads(payload));

            Request(new Packet(message), instantCallback);
        }

        public override bool OnResponse(InternalPacket internalPacket, Delegate instantCallback)
        {
            core.logger.Info(string.Format("<< Response method called."));

            var errorCode = internalPacket.GetHeaderErrorCode();
            // The body is parsed whatever the error code, so RoomId and RoomName reach listeners
            // even on failure.
            var message = PacketHelper.GetMessage<JoinRoomRes>(internalPacket.getPacket());
            if (errorCode == global::Com.Privilix.Gameanvilcore.Protocol.ErrorCode.Success)
            {
                userAgent.SetJoinRoom(true, message.RoomId);
            }

            var resultCode = ToDefinesErrorCode<ResultCodeJoinRoom>(errorCode);
            return Dispatch(resultCode, message.RoomId, message.RoomName, PayloadHelper.ToGameAnvilPayload(message.Payload), instantCallback);
        }

        /// <summary>
        /// Internal listeners run first on every call and never count as delivery. Public listeners
        /// are skipped only when useArgumentDelegateOnly is true and a callback was given. Returns
        /// true if a public listener or the callback ran. For example, with the flag true and a
        /// callback, only the callback runs and the result is true; with no listeners and no
        /// callback the result is false.
        /// </summary>
        private bool Dispatch(ResultCodeJoinRoom resultCode, int roomId, string roomName, Payload payload, Delegate instantCallback)
        {
            if (userAgent.onJoinRoomInternalListeners != null)
            {
                userAgent.onJoinRoomInternalListeners(userAgent, resultCode, roomId, roomName, payload);
            }

            var isDispatched = false;
            if (userAgent.onJoinRoomListeners != null)
            {
                if (core.config.useArgumentDelegateOnly == false || instantCallback == null)
                {

                    isDispatched = true;
                    userAgent.onJoinRoomListeners(userAgent, resultCode, roomId, roomName, payload);
                }
            }

            // The cast throws InvalidCastException if the stored delegate is not a
            // DelUserOnJoinRoom.
            if (instantCallback != null)
            {
                isDispatched = true;
                ((DelUserOnJoinRoom)instantCallback)(userAgent, resultCode, roomId, roomName, payload);
            }

            return isDispatched;
        }

        public override void OnError(global::GameAnvil.Defines.ErrorCode errorCode, Delegate instantCallback)
        {
            if (core.config.useArgumentDelegateOrListenersOnError)
            {
                // Errors reach listeners with placeholder data: room id 0, an empty name and an
                // empty payload. If nobody receives them, they are only logged.
                if (!Dispatch(ToResultCode<ResultCodeJoinRoom>(errorCode), 0, "", new Payload(), instantCallback))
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
