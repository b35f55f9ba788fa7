/*
 * Internal delegate with the same parameters as IUserOnMatchUserCancel.OnMatchUserCancel.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.InternalInterface
{
    internal delegate void DelUserOnMatchUserCancel (UserAgent userAgent, ResultCodeMatchUserCancel result);
}
