/*
 * Handles a server notice that the user was forced out of a room. The notice is parsed straight
 * from the packet bytes and the agent's joined-room state is cleared. Internal and public
 * leave-room listeners then receive a successful leave result flagged as forced, along with the
 * room id and the converted payload.
 */
using GameAnvil.Internal;
using GameAnvil.Network;
using GameAnvil.User.Defines;
using Com.Privilix.Gameanvilcore.Protocol;

namespace GameAnvil.User.Command
{
    class ForceLeaveRoomHandler : UserReceiveHandler<ForceLeaveRoomNoti>
    {

        public ForceLeaveRoomHandler(Core core, UserAgent userAgent) : base(core, userAgent)
        {
        }

        protected override Commands GetCommand()
        {
            return Commands.FORCE_LEAVE_ROOM;
        }

        public override bool OnReceive(InternalPacket internalPacket)
        {
            core.logger.Info(string.Format("<< Recieve method called."));

            var message = ForceLeaveRoomNoti.Parser.ParseFrom(internalPacket.getBytes());

            userAgent.SetJoinRoomFalse();
            if (userAgent.onLeaveRoomInternalListeners != null)
            {
                userAgent.onLeaveRoomInternalListeners(userAgent, GameAnvil.Defines.ResultCodeLeaveRoom.LEAVE_ROOM_SUCCESS, true, message.RoomId, PayloadHelper.ToGameAnvilPayload(message.Payload));
            }
            // Only the public listeners decide the return value; internal ones run whenever they
            // are registered.
            if (userAgent.onLeaveRoomListeners != null)
            {
                userAgent.onLeaveRoomListeners(userAgent, GameAnvil.Defines.ResultCodeLeaveRoom.LEAVE_ROOM_SUCCESS, true, message.RoomId, PayloadHelper.ToGameAnvilPayload(message.Payload));
                return true;
            }

            return false;
        }
    }
}
