/*
 * Internal delegate with the same parameters as IUserOnMatchUserDone.OnMatchUserDone.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.InternalInterface
{
    internal delegate void DelUserOnMatchUserDone (UserAgent userAgent, ResultCodeMatchUserDone result, bool created, int roomId, Payload payload);
}
