/*
 * Internal delegate for one channel's count info, with the same parameters as OnChannelCountInfo.
 */
using GameAnvil.Defines;

namespace GameAnvil.User.InternalInterface
{
    internal delegate void DelUserOnChannelCountInfo (UserAgent userAgent, ResultCodeChannelCountInfo result, ChannelCountInfo channelCountInfo);
}
