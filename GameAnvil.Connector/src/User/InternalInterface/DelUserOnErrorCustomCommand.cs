/*
 * Internal delegate with the same parameters as the string-command OnError handler.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.InternalInterface
{
    internal delegate void DelUserOnErrorCustomCommand (UserAgent userAgent, ErrorCode errorCode, string command);
}
