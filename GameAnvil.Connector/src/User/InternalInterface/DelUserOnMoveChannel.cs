/*
 * Internal delegate with the same parameters as IUserOnMoveChannel.OnMoveChannel.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.InternalInterface
{
    internal delegate void DelUserOnMoveChannel (UserAgent userAgent, ResultCodeMoveChannel result, bool force, string channelId, Payload payload);
}
