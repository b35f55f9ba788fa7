/*
 * Internal delegate with the same parameters as IUserOnMatchUserStart.OnMatchUserStart.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.InternalInterface
{
    internal delegate void DelUserOnMatchUserStart (UserAgent userAgent, ResultCodeMatchUserStart result, Payload payload);
}
