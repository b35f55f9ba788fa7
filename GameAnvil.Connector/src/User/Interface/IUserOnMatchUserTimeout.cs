/*
 * Public handler for a user match timeout, which receives only the agent and no result code.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.Interface
{
 public interface IUserOnMatchUserTimeout
 {
        void OnMatchUserTimeout(UserAgent userAgent);
 }
}
