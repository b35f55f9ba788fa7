/*
 * Internal copy of the public string-command IUserOnErrorCustomCommand.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.InternalInterface
{
    internal interface IUserOnErrorCustomCommand
    {
        void OnError(UserAgent userAgent, ErrorCode errorCode, string command);
    }
}
