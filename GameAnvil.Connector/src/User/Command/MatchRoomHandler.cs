/*
 * Sends a match-room request for the user and turns the server's reply, or a local error, into
 * callbacks. MatchRoom fills a MatchRoomReq and hands it to Request together with an optional
 * per-call callback. OnResponse marks the user as joined on success and passes the room fields to
 * Dispatch. OnError either dispatches the error with placeholder room values or leaves it to the
 * base handler, depending on configuration. Dispatch delivers one result to internal listeners,
 * registered listeners and the per-call callback.
 */
using Com.Privilix.Gameanvilcore.Protocol;
using GameAnvil.Defines;
using GameAnvil.Internal;
using GameAnvil.Network;
using GameAnvil.User.Defines;
using GameAnvil.User.Interface;
using System;

namespace GameAnvil.User.Command
{
    class MatchRoomHandler : UserRequestResponseHandler<MatchRoomReq, MatchRoomRes>
    {
        public MatchRoomHandler(Core core, UserAgent userAgent) : base(core, userAgent)
        {
        }

        protected override Commands GetCommand()
        {
            return Commands.MATCH_ROOM;
        }

        public void MatchRoom(bool isCreateRoomIfNotJoinRoom, bool isMoveRoomIfJoinedRoom, string roomType, string matchingGroup, string matchingUserCategory, Payload payload, Payload leaveRoomPayload, DelUserOnMatchRoom instantCallback)
        {
            core.logger.Info(string.Format(">> Request method called.(serviceId={0}, userId={1}, isCreateRoomIfNotJoinRoom={2})", userAgent.GetServiceId(), userAgent.GetUserId(), isCreateRoomIfNotJoinRoom));

            // A null payload becomes an empty Payload so ToBasePayloads can be called on it below;
            // leaveRoomPayload gets the same treatment.
            if (payload == null)
            {
                payload = new Payload();
            }

            if (leaveRoomPayload == null)
            {
                leaveRoomPayload = new Payload();
            }

            MatchRoomReq body = new MatchRoomReq();
            body.Create = isCreateRoomIfNotJoinRoom;
            body.RoomType = roomType;
            body.MatchingGroup = matchingGroup;
            body.MatchingUserCategory = matchingUserCategory;
            body.Payload.Add(payload.ToBasePayloads());
            body.MoveRoom = isMoveRoomIfJoinedRoom;
            body.LeaveRoomPayload.Add(leaveRoomPayload.ToBasePayloads());

            Request(new Packet(body), instantCallback);
        }

        public override bool OnResponse(InternalPacket internalPacket, Delegate instantCallback)
        {
            core.logger.Info(string.Format("<< Response method called."));

            Com.Privilix.Gameanvilcore.Protocol.ErrorCode errorCode = internalPacket.GetHeaderErrorCode();
            MatchRoomRes body = internalPacket.getPacket().GetMessage<MatchRoomRes>();

            // The joined state is set before Dispatch so every listener already sees the user in
            // roomId; any other error code leaves the joined state unchanged.
            if (errorCode == Com.Privilix.Gameanvilcore.Protocol.ErrorCode.Success)
            {
                userAgent.SetJoinRoom(true, body.RoomId);
            }

            ResultCodeMatchRoom resultCode = ToDefinesErrorCode<ResultCodeMatchRoom>(errorCode);
            return Dispatch(resultCode, body.ResultCode, body.RoomId, body.RoomName, body.Created, body.Payload.ToGameAnvilPayload(), instantCallback);
        }

        /// <summary>
        /// Internal listeners always run when present but do not count toward the result.
        /// Registered listeners run unless useArgumentDelegateOnly is on and a callback was given,
        /// and the callback runs whenever it is non-null. The return is true when a registered
        /// listener or the callback ran. Example: with useArgumentDelegateOnly true and both a
        /// callback and listeners set, only the internal listeners and the callback run, and the
        /// result is true.
        /// </summary>
        private bool Dispatch(ResultCodeMatchRoom resultCode, int userResultCode, int roomId, string roomName, bool created, Payload payload, Delegate instantCallback)
        {
            if (userAgent.onMatchRoomInternalListeners != null)
            {
                userAgent.onMatchRoomInternalListeners(userAgent, resultCode, userResultCode, roomId, roomName, created, payload);
            }

            bool result = false;
            if (userAgent.onMatchRoomListeners != null)
            {
                if (!core.config.useArgumentDelegateOnly || instantCallback == null)
                {
                    result = true;
                    userAgent.onMatchRoomListeners(userAgent, resultCode, userResultCode, roomId, roomName, created, payload);
                }
            }

            if (instantCallback != null)
            {
                result = true;
                ((DelUserOnMatchRoom)instantCallback)(userAgent, resultCode, userResultCode, roomId, roomName, created, payload);
            }

            return result;
        }

        public override void OnError(GameAnvil.Defines.ErrorCode errorCode, Delegate instantCallback)
        {
            if (core.config.useArgumentDelegateOrListenersOnError)
            {
                // The error carries no room, so Dispatch gets 0, an empty name, false for created
                // and an empty Payload; a false return means no one beyond the internal listeners
                // was told, so the error is logged instead.
                if (Dispatch(ToResultCode<ResultCodeMatchRoom>(errorCode), 0, 0, "", false, new Payload(), instantCallback) == false)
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
