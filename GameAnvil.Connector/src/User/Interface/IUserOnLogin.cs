/*
 * Public handler for a login result that passes the nested UserAgent.LoginInfo.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.Interface
{
 public interface IUserOnLogin
 {
        void OnLogin(UserAgent userAgent, ResultCodeLogin result, UserAgent.LoginInfo loginInfo);
 }
}
