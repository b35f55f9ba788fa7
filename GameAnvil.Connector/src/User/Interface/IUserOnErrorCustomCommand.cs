/*
 * Public handler for a command error where the failing command is named by a string.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.Interface
{
 public interface IUserOnErrorCustomCommand
 {
        void OnError(UserAgent userAgent, ErrorCode errorCode, string command);
 }
}
