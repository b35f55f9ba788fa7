/*
 * Internal copy of the public IUserOnSnapshot with the same signature.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.InternalInterface
{
    internal interface IUserOnSnapshot
    {
        void OnSnapshot(UserAgent userAgent, ResultCodeSnapshot result, Payload payload);
    }
}
