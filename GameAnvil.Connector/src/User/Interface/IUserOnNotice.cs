/*
 * Public handler for a notice that passes the agent and a message string.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.Interface
{
 public interface IUserOnNotice
 {
        void OnNotice(UserAgent userAgent, string message);
 }
}
