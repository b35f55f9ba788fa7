/*
 * Internal copy of the public IUserOnMatchUserStart with the same signature.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.InternalInterface
{
    internal interface IUserOnMatchUserStart
    {
        void OnMatchUserStart(UserAgent userAgent, ResultCodeMatchUserStart result, Payload payload);
    }
}
