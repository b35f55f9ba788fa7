/*
 * Internal copy of the public IUserOnCreateRoom; only the namespace tells the two apart.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.InternalInterface
{
    internal interface IUserOnCreateRoom
    {
        void OnCreateRoom(UserAgent userAgent, ResultCodeCreateRoom result, int roomId, string roomName, Payload payload);
    }
}
