/*
 * Internal delegate with the same parameters as IUserOnMatchPartyCancel.OnMatchPartyCancel.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.InternalInterface
{
    internal delegate void DelUserOnMatchPartyCancel (UserAgent userAgent, ResultCodeMatchPartyCancel result);
}
