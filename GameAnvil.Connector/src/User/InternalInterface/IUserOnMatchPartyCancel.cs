/*
 * Internal copy of the public IUserOnMatchPartyCancel with the same signature.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.InternalInterface
{
    internal interface IUserOnMatchPartyCancel
    {
        void OnMatchPartyCancel(UserAgent userAgent, ResultCodeMatchPartyCancel result);
    }
}
