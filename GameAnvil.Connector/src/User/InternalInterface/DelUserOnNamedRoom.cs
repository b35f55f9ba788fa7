/*
 * Internal delegate with the same parameters as IUserOnNamedRoom.OnNamedRoom.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.InternalInterface
{
    internal delegate void DelUserOnNamedRoom (UserAgent userAgent, ResultCodeNamedRoom result, int roomId, string roomName, bool created, Payload payload);
}
