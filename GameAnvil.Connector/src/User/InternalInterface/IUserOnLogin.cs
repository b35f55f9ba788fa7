/*
 * Internal copy of the public IUserOnLogin with the same signature.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.InternalInterface
{
    internal interface IUserOnLogin
    {
        void OnLogin(UserAgent userAgent, ResultCodeLogin result, UserAgent.LoginInfo loginInfo);
    }
}
