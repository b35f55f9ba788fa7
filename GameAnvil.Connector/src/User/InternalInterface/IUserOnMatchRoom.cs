/*
 * Internal copy of the public IUserOnMatchRoom, keeping both the typed result and the int
 * resultCode.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.InternalInterface
{
    internal interface IUserOnMatchRoom
    {
        void OnMatchRoom(UserAgent userAgent, ResultCodeMatchRoom result, int resultCode, int roomId, string roomName, bool created, Payload payload);
    }
}
