/*
 * Internal copy of the public IUserOnMatchUserCancel with the same signature.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.InternalInterface
{
    internal interface IUserOnMatchUserCancel
    {
        void OnMatchUserCancel(UserAgent userAgent, ResultCodeMatchUserCancel result);
    }
}
