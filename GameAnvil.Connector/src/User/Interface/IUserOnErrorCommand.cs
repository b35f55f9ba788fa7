/*
 * Public handler for a command error, given the error code and the built-in Commands value.
 */
using GameAnvil.Defines;
using GameAnvil.User.Defines;

namespace GameAnvil.User.Interface
{
 public interface IUserOnErrorCommand
 {
        void OnError(UserAgent userAgent, ErrorCode errorCode, Commands command);
 }
}
