/*
 * Internal delegate with the same parameters as IUserOnNotice.OnNotice.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.InternalInterface
{
    internal delegate void DelUserOnNotice (UserAgent userAgent, string message);
}
