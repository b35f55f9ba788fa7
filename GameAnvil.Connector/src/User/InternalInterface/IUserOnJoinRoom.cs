/*
 * Internal copy of the public IUserOnJoinRoom; the namespace decides which one a type implements.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.InternalInterface
{
    internal interface IUserOnJoinRoom
    {
        void OnJoinRoom(UserAgent userAgent, ResultCodeJoinRoom result, int roomId, string roomName, Payload payload);
    }
}
