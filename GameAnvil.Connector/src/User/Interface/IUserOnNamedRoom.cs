/*
 * Public handler for a named-room result, with the room id, name, created flag and payload.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.Interface
{
 public interface IUserOnNamedRoom
 {
        void OnNamedRoom(UserAgent userAgent, ResultCodeNamedRoom result, int roomId, string roomName, bool created, Payload payload);
 }
}
