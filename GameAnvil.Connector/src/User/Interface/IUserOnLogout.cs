/*
 * Public handler for a logout result, with a force flag and a payload.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.Interface
{
 public interface IUserOnLogout
 {
        void OnLogout(UserAgent userAgent, ResultCodeLogout result, bool force, Payload payload);
 }
}
