/*
 * Internal delegate with the same parameters as OnMatchRoom, including the extra int resultCode.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.InternalInterface
{
    internal delegate void DelUserOnMatchRoom (UserAgent userAgent, ResultCodeMatchRoom result, int resultCode, int roomId, string roomName, bool created, Payload payload);
}
