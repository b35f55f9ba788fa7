/*
 * Internal delegate with the same parameters as IUserOnMatchUserTimeout, taking only the agent.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.InternalInterface
{
    internal delegate void DelUserOnMatchUserTimeout (UserAgent userAgent);
}
