/*
 * Internal copy of the public IUserOnSessionClose with the same signature.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.InternalInterface
{
    internal interface IUserOnSessionClose
    {
        void OnSessionClose(UserAgent userAgent, ResultCodeSessionClose result, Payload payload);
    }
}
