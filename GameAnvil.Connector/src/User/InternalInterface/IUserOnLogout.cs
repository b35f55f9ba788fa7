/*
 * Internal copy of the public IUserOnLogout with the same signature.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.InternalInterface
{
    internal interface IUserOnLogout
    {
        void OnLogout(UserAgent userAgent, ResultCodeLogout result, bool force, Payload payload);
    }
}
