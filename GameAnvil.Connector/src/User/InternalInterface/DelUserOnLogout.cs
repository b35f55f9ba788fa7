/*
 * Internal delegate with the same parameters as IUserOnLogout.OnLogout.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.InternalInterface
{
    internal delegate void DelUserOnLogout (UserAgent userAgent, ResultCodeLogout result, bool force, Payload payload);
}
