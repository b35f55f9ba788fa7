/*
 * Sends a create-room request for the user and routes the server's answer to listeners. CreateRoom
 * builds the request and hands it to the base Request together with an optional one-shot callback.
 * OnResponse decodes the reply, marks the agent as joined to the new room on success, converts the
 * header error code and calls Dispatch. OnError either dispatches the error or defers to the base
 * class, depending on configuration.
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
    class CreateRoomHandler : UserRequestResponseHandler<CreateRoomReq, CreateRoomRes>
    {
        public CreateRoomHandler(Core core, UserAgent userAgent) : base(core, userAgent)
        {
        }

        protected override Commands GetCommand()
        {
            return Commands.CREATE_ROOM;
        }

        public void CreateRoom(String roomName, String roomType, String matchingGroup, Payload payload, DelUserOnCreateRoom instantCallback)
        {
            core.logger.Info(String.Format(">> Requset method called.(serviceId={0}, userId={1})", userAgent.GetServiceId(), userAgent.GetUserId()));

            // A missing payload becomes an empty one so the conversion to base payloads below has
            // an object to work with.
            if (payload == null)
            {
                payload = new Payload();
            }

            var request = new CreateRoomReq();
            request.RoomName = roomName;
            request.RoomType = roomType;
            request.MatchingGroup = matchingGroup;
            request.Payload.Add(PayloadHelper.ToBasePayloads(payload));

            base.Request(new Packet(request), instantCallback);
        }

        public override bool OnResponse(InternalPacket internalPacket, Delegate instantCallback)
        {
            core.logger.Info(String.Format("<< Response method called."));

            var errorCode = internalPacket.GetHeaderErrorCode();
            var createRoomRes = PacketHelper.GetMessage<CreateRoomRes>(internalPacket.getPacket());

            // Only a successful result records the room id on the agent; failed replies still
            // reach the listeners with whatever id the message holds.
            if (errorCode == Com.Privilix.Gameanvilcore.Protocol.ErrorCode.Success)
            {
                userAgent.SetJoinRoom(true, createRoomRes.RoomId);
            }

            var result = ToDefinesErrorCode<ResultCodeCreateRoom>(errorCode);
            return Dispatch(result, createRoomRes.RoomId, createRoomRes.RoomName, PayloadHelper.ToGameAnvilPayload(createRoomRes.Payload), instantCallback);
        }

        /// <summary>
        /// Internal listeners run first and never count toward the result. Public listeners are
        /// skipped when useArgumentDelegateOnly is set and a callback was supplied. For example,
        /// with that flag true and a callback given, only the internal listeners and the callback
        /// run, and the method returns true.
        /// </summary>
        private bool Dispatch(ResultCodeCreateRoom resultCode, int roomId, String roomName, Payload payload, Delegate instantCallback)
        {
            if (userAgent.onCreateRoomInternalListeners != null) {
                userAgent.onCreateRoomInternalListeners(userAgent, resultCode, roomId, roomName, payload);
            }

            bool ret = false;
            if (userAgent.onCreateRoomListeners != null && (core.config.useArgumentDelegateOnly == false || instantCallback == null))
            {
                ret = true;

                userAgent.onCreateRoomListeners(userAgent, resultCode, roomId, roomName, payload);
            }
            if (instantCallback != null)
            {
                ret = true;

                ((DelUserOnCreateRoom)instantCallback).Invoke(userAgent, resultCode, roomId, roomName, payload);
            }
            return ret;
        }

        public override void OnError(ErrorCode errorCode, Delegate instantCallback)
        {
            // With this flag set, the error is delivered like a response with room id 0, an empty
            // name and an empty payload; a false result means it is only logged.
            if (core.config.useArgumentDelegateOrListenersOnError == true)
            {
                if (Dispatch(ToResultCode<ResultCodeCreateRoom>(errorCode), 0, "", new Payload (), instantCallback) == false)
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
