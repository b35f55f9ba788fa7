/*
 * Public handler for a leave-room result, with a force flag, the room id and a payload.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.Interface
{
 public interface IUserOnLeaveRoom
 {
        void OnLeaveRoom(UserAgent userAgent, ResultCodeLeaveRoom result, bool force, int roomId, Payload payload);
 }
}
