/*
 * Internal delegate with the same parameters as IUserOnSessionClose.OnSessionClose.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.InternalInterface
{
    internal delegate void DelUserOnSessionClose (UserAgent userAgent, ResultCodeSessionClose result, Payload payload);
}
