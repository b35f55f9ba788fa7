/*
 * Internal delegate with the same parameters as IUserOnCreateRoom.OnCreateRoom.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.InternalInterface
{
    internal delegate void DelUserOnCreateRoom (UserAgent userAgent, ResultCodeCreateRoom result, int roomId, string roomName, Payload payload);
}
