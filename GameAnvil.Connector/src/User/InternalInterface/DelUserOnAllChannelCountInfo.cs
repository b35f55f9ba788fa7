/*
 * Internal delegate for all-channel counts, which delivers a string-keyed Dictionary of
 * ChannelCountInfo and so needs System.Collections.Generic.
 */
using System.Collections.Generic;
using GameAnvil.Defines;

namespace GameAnvil.User.InternalInterface
{
    internal delegate void DelUserOnAllChannelCountInfo (UserAgent userAgent, ResultCodeAllChannelCountInfo result, Dictionary<string, ChannelCountInfo> channelCountInfo);
}
