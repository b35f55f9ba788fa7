/*
 * Public room-match handler that gets a typed result and a separate int resultCode, plus the room
 * id, name, created flag and payload.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.Interface
{
 public interface IUserOnMatchRoom
 {
        void OnMatchRoom(UserAgent userAgent, ResultCodeMatchRoom result, int resultCode, int roomId, string roomName, bool created, Payload payload);
 }
}
