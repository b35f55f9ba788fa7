/*
 * Internal delegate with the same parameters as the Commands-based OnError handler.
 */
using GameAnvil.Defines;
using GameAnvil.User.Defines;

namespace GameAnvil.User.InternalInterface
{
    internal delegate void DelUserOnErrorCommand (UserAgent userAgent, ErrorCode errorCode, Commands command);
}
