/*
 * Internal copy of the public IUserOnNotice with the same signature.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.InternalInterface
{
    internal interface IUserOnNotice
    {
        void OnNotice(UserAgent userAgent, string message);
    }
}
