/*
 * Internal delegate with the same parameters as IUserOnLeaveRoom.OnLeaveRoom.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.InternalInterface
{
    internal delegate void DelUserOnLeaveRoom (UserAgent userAgent, ResultCodeLeaveRoom result, bool force, int roomId, Payload payload);
}
