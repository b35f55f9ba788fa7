/*
 * Public handler for a join-room result, with the room id, room name and payload.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.Interface
{
 public interface IUserOnJoinRoom
 {
        void OnJoinRoom(UserAgent userAgent, ResultCodeJoinRoom result, int roomId, string roomName, Payload payload);
 }
}
