/*
 * Internal copy of the public Commands-based IUserOnErrorCommand, which has the same name in
 * another namespace.
 */
using GameAnvil.Defines;
using GameAnvil.User.Defines;

namespace GameAnvil.User.InternalInterface
{
    internal interface IUserOnErrorCommand
    {
        void OnError(UserAgent userAgent, ErrorCode errorCode, Commands command);
    }
}
