/*
 * Public handler for a create-room result, with the room id, room name and payload.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.Interface
{
 public interface IUserOnCreateRoom
 {
        void OnCreateRoom(UserAgent userAgent, ResultCodeCreateRoom result, int roomId, string roomName, Payload payload);
 }
}
