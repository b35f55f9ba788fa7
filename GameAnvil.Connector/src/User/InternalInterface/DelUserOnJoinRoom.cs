/*
 * Internal delegate with the same parameters as IUserOnJoinRoom.OnJoinRoom.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.InternalInterface
{
    internal delegate void DelUserOnJoinRoom (UserAgent userAgent, ResultCodeJoinRoom result, int roomId, string roomName, Payload payload);
}
