/*
 * Internal copy of the public IUserOnNamedRoom, with the created flag after the room name.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.InternalInterface
{
    internal interface IUserOnNamedRoom
    {
        void OnNamedRoom(UserAgent userAgent, ResultCodeNamedRoom result, int roomId, string roomName, bool created, Payload payload);
    }
}
