/*
 * Internal delegate with the same parameters as IUserOnSnapshot.OnSnapshot.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.InternalInterface
{
    internal delegate void DelUserOnSnapshot (UserAgent userAgent, ResultCodeSnapshot result, Payload payload);
}
