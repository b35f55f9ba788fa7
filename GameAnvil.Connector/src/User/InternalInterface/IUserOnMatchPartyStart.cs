/*
 * Internal copy of the public IUserOnMatchPartyStart, with the same name in another namespace.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.InternalInterface
{
    internal interface IUserOnMatchPartyStart
    {
        void OnMatchPartyStart(UserAgent userAgent, ResultCodeMatchPartyStart result, Payload payload);
    }
}
