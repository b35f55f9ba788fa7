/*
 * Internal delegate with the same parameters as IUserOnLogin.OnLogin.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.InternalInterface
{
    internal delegate void DelUserOnLogin (UserAgent userAgent, ResultCodeLogin result, UserAgent.LoginInfo loginInfo);
}
