/*
 * Internal copy of the public IUserOnLeaveRoom; the namespace decides which one a type implements.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.InternalInterface
{
    internal interface IUserOnLeaveRoom
    {
        void OnLeaveRoom(UserAgent userAgent, ResultCodeLeaveRoom result, bool force, int roomId, Payload payload);
    }
}
