/*
 * Internal delegate with the same parameters as IUserOnMatchPartyStart.OnMatchPartyStart.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.InternalInterface
{
    internal delegate void DelUserOnMatchPartyStart (UserAgent userAgent, ResultCodeMatchPartyStart result, Payload payload);
}
